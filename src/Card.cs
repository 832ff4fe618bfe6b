/*
 * Controls one draggable card. While grabbed it follows the pointer in LateUpdate at the offset
 * where it was picked up; when released over a collider tagged SummoningArea it is summoned and
 * handed to BattleManager.PlayCard. Otherwise it eases toward TargetPosition each frame, shifted
 * along z by its Layer so stacked cards separate in depth. Sorting layers swap between the
 * per-card default and SelectedCard, and OnEnable resets both layer and summon state so a pooled
 * card starts fresh.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    public CardInfo Info;
    public bool Playable;
    public float MovementSpeed;
    public string DefaultLayer = "Card";

    public Vector3 TargetPosition;
    public float TargetRotation;
    public bool followFinger;
    public Vector3 fingerOffset = Vector3.zero;
    private Animator anim;    
            
	public SpriteRenderer[] sprites;
	public Canvas[] canvases;
    
    public bool FacingUp;
    public bool Summoned;
    public CardSkinController cardSkin;
    /// <summary>
    /// Depth index: the card rests Layer units back along −z from TargetPosition, e.g. Layer 3 puts
    /// it at z − 3.
    /// </summary>
    public int Layer;
    public void ResetLayer()
    {
        SetSortingLayer(DefaultLayer);
    }

    public void Summon()
    {
        Summoned = true;
        // After summoning the card eases toward the world origin.
        TargetPosition = Vector3.zero;
        anim.SetTrigger("Activate");
        BattleManager.Singleton.PlayCard(this, 1.0f);
    }

    void Awake()
    {
        
        anim = GetComponentInChildren<Animator>();
		sprites = GetComponentsInChildren<SpriteRenderer>();
		canvases = GetComponentsInChildren<Canvas>();
    }

	

	/// <summary>
	/// Sprites and canvases are both updated so the whole card renders on one sorting layer.
	/// </summary>
	void SetSortingLayer(string layername)
	{
        for (int i = 0; i < canvases.Length; i++)
        {
            canvases[i].sortingLayerName = layername;
        }
            for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingLayerName = layername;
        }
    }
    
    public void Grab()
    {
		SetSortingLayer("SelectedCard");
        followFinger = true;
        // Keeps the grabbed point under the pointer instead of snapping the card's centre to it.
        fingerOffset = transform.position -  Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

    void OnEnable()
    {
        ResetLayer();
        Summoned = false;
    }

    


    void Update()
    {
        
        if (followFinger && Input.GetMouseButtonUp(0))
        {
            ResetLayer();
            followFinger = false;
            // A zero direction turns the cast into a point query at the pointer position.
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.tag == "SummoningArea")
                {
                    Summon();
					// Re-applied after ResetLayer so the summoned card stays drawn above the
					// others.
					SetSortingLayer("SelectedCard");
				}
            }
        }else {
        
       
        // MovementSpeed is the fraction of the remaining gap covered each frame: 0.2 closes a
        // fifth of the distance per frame.
        transform.position = Vector3.Lerp(transform.position, TargetPosition - Vector3.forward * Layer, MovementSpeed);
        }
    }
    

    void LateUpdate()
    {
        if (followFinger)
        {
            Vector3 goToPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + fingerOffset;
            // Keeps the current depth so dragging only moves the card in x and y.
            goToPos.z = transform.position.z;
            transform.position = goToPos;
        }
    }

    void Zoom()
    {

    }
    void UnZoom()
    {

    }

    public void FaceUp()
    {
        anim.SetBool("FaceUp",true);
    }

    public void FaceDown()
    {
        anim.SetBool("FaceUp",false);
    }

}
