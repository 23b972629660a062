/*
 * Drives a two-layer HP bar. SetDamage sets the foreground sprite to the remaining-HP width at
 * once and spawns three effects: a splash, an edge effect and a falling chunk. Update waits half a
 * second, then shrinks the background sprite 5 units per frame until it meets the foreground. The
 * two steps share the wait and bgAni flags, and Reset puts both layers back to the full width of
 * 478 before reuse.
 */
using UnityEngine;

public class UIHPBar : MonoBehaviour 
{	
	public GameObject goBackground;
	public GameObject goForeground;
	public GameObject prefabBarDrop;
	public GameObject prefabBarSplash;
	public GameObject prefabBarEffect;
	public Transform pivot;
	
	private bool bgAni;				//	배경 애니 토글
	private float fTimeDelta;		//	델타타임
	private bool wait;				//	배경이 깎이기 전 대기시간 토글
	private float fWaitTime;		//	대기시간 타이머
	private UISprite spriteForeground;
	private UISprite spriteBackground;
	
	/// <summary>
	/// Caches both sprites for Update, while Reset and SetDamage look theirs up again through
	/// GetComponent.
	/// </summary>
	void Awake ()
	{
		spriteForeground = goForeground.GetComponent<UISprite>();
		spriteBackground = goBackground.GetComponent<UISprite>();
	}
	
	public void Reset()
	{
		bgAni = false;
		fTimeDelta = 0;	
		wait = false;
		fWaitTime = 0;
		
		goForeground.SetActive( true );
		goBackground.SetActive( true );
		
		goForeground.GetComponent<UISprite>().width = 478;
		goBackground.GetComponent<UISprite>().width = 478;
	}
	
	public void SetDamage( int hp, int hpMax, int damage )
	{
		// Each hit restarts the half-second delay and stops any background shrink in progress, so
		// during rapid hits the background stays at its older width until the hits pause.
		wait = true;
		fWaitTime = 0;	
		bgAni = false;

		bool isEmpty = false;
		// hpLeft is a float, so the division below is floating point, and damage beyond the
		// remaining HP clamps to zero and marks the bar empty. Example: hp 100, hpMax 200, damage
		// 50 gives 50 / 200 = 0.25 and a width of (int)(478 * 0.25) = 119.
		float hpLeft = hp - damage;
		if( hpLeft <= 0 ) 
		{
			hpLeft = 0;
			isEmpty = true;
		}
		
		float fSize = hpLeft / hpMax;
		int newSize = (int)(478 * fSize);
		// The old width is read before the new one is written, so the splash can cover what the
		// bar showed before the hit.
		int beforeSize = goForeground.GetComponent<UISprite>().width;
		goForeground.GetComponent<UISprite>().width = newSize;
		
		if( isEmpty ) goForeground.SetActive( false );
		
		GameObject goSplash = Instantiate(prefabBarSplash) as GameObject;
		goSplash.transform.parent = pivot;
		goSplash.transform.localPosition = new Vector3(0, 0, 0);
		goSplash.transform.localScale = Vector3.one;
		goSplash.GetComponent<UISprite>().width = beforeSize;
		Destroy(goSplash, 0.5f);
		
		// The edge effect sits 8 units right of -newSize, for example at -111 for a width of 119;
		// an emptied bar gets none.
		if( !isEmpty )
		{
			{
				GameObject goEffect = Instantiate( prefabBarEffect ) as GameObject;
				goEffect.transform.parent = pivot;
				goEffect.transform.localPosition = new Vector3( -newSize + 8, 0, 0);
				goEffect.transform.localScale = Vector3.one;
				Destroy( goEffect, 1.5f );				
			}
		}
		
		// The chunk starts at the old HP edge on a 477 scale and tweens 100 left and 100 down. For
		// hp 100 of 200, from is -238.5 and its width is (int)238.5 - 119 = 119, the slice just
		// lost.
		float from = -(477 * ((float)hp / hpMax));
		
		GameObject goUnit = Instantiate(prefabBarDrop) as GameObject;
		goUnit.transform.parent = pivot;
		goUnit.transform.localScale = Vector3.one;
		
		// prefabBarDrop must carry TweenPosition and UISprite components for these lookups.
		TweenPosition tween = goUnit.GetComponent<TweenPosition>();
		tween.from = new Vector3(from, 0, 0);
		tween.to = new Vector3(from + -100, -100, 0);
		
		UISprite sprite = goUnit.GetComponent<UISprite>();
		sprite.width = (int)(477 * ((float)hp / hpMax)) - newSize;
		
		Destroy(goUnit, 1f);
	}
	
	void Update ()
	{		
		if( wait )
		{
			fWaitTime += Time.deltaTime;
			if( fWaitTime > 0.5f )
			{
				wait = false;
				
				bgAni = true;
			}				
		}
		
		if( bgAni )
		{
			// The background shrinks by a fixed 5 units per frame, and any overshoot is clamped to
			// the foreground width.
			if(spriteForeground.width < spriteBackground.width){
				spriteBackground.width-= 5;
				
				if( spriteBackground.width <= spriteForeground.width) 
				{
					spriteBackground.width = spriteForeground.width;
					bgAni = false;
				}				
			}
		
			// Once the layers match and an emptying hit has hidden the foreground, the background
			// is hidden too, so no bar remains.
			if(spriteForeground.width == spriteBackground.width){
				if(!goForeground.activeSelf) {
					goBackground.SetActive( false );
				}
			}
		}
	}
}
