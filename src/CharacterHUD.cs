/*
 * Draws a small health bar over this character in the legacy immediate-mode GUI and removes itself
 * once the bar's value reaches zero. Each OnGUI call re-finds the Player-tagged object when needed
 * and skips drawing if the HUD is switched off, the object lies mostly behind the camera, or the
 * player is out of range. The first assigned character reference in the else-if chain decides
 * which stats are drawn. onOff_Flag is set through CharacterHUD_SetOnOff or directly by HudToggle.
 */
using UnityEngine;

[System.Serializable]
public class CharacterHUD : MonoBehaviour {

	public bool AlwayShow = false;
	public float DistanceShow = 10;
	public float bar_Length =40;
	
	public Texture2D Bar_hp;
	public Texture2D Bar_hp_red;
	public Texture2D Bar_sp;
	public Texture2D Bar_st;
	
	public Weak_Animals character;
	public Attack_Animals character2;
	public ThirdPersonController character3;
	public AiBehaviorsGetHit character4;
	public ThirdPersonController2 character5;
	public Characters_Status character6;
	public Ragdoll_Animals ragdoll_Animals;
	
	public Attack_Animals_Dragon character_dragon;
	
	public Transform target;
	public bool onOff_Flag  = true;
	
	// Use this for initialization
	public virtual void Start () {
		// In this scene the HUD component removes itself at once, so no bars are drawn there.
		if(Application.loadedLevelName == "Life Of Black Tiger Scene Animals"){
			Destroy(this);
		}
		else{
			Search_Player();
		}
	}
	
	public virtual void OnGUI (){
		// The target is looked up again whenever it has been destroyed or its tag has changed away
		// from Player.
		if(target==null){
			Search_Player();
		}
		else if(target.tag!="Player"){
			Search_Player();
		}
		
		if(target==null || onOff_Flag==false)
			return;
		Vector3	screenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		
	    // The dot product runs from the object to the camera against camera forward: an object
	    // straight ahead gives -1 and is drawn, while one directly behind gives 1 and is skipped.
	    Vector3 dir = (Camera.main.transform.position - transform.position).normalized;
	    float direction = Vector3.Dot(dir,Camera.main.transform.forward);
		
	    if(direction < 0.6f){
			dir = transform.position - target.position;
			// When AlwayShow is set, the distance check is skipped.
			if(!AlwayShow && dir.magnitude > DistanceShow)
				return;
			
			// GUI coordinates start at the top left but screen points start at the bottom left, so
			// y is flipped; the group sits 21 px left of and 20 px below the projected point.
			GUI.BeginGroup(new Rect(screenPos.x-21, Screen.height - screenPos.y +20,bar_Length+2, 28));
			if(character){
				// Width is scaled to a 40 px bar, so health 50 of health_Max 200 gives 10 px.
				// Destroy(this) removes only this HUD, not the character.
				GUI.DrawTexture(new Rect(0, 0, 40/character.health_Max * character.health,5), Bar_hp);
				if(character.health<=0)
					Destroy(this);
			}
			else if(character2){
				GUI.DrawTexture(new Rect(0, 0, bar_Length/character2.health_Max * character2.health,5), Bar_hp);
				if(character2.health <= 0)
					Destroy(this);
			}
			else if(character3){
				if(gameObject.tag == "EnemyWolf")
					GUI.DrawTexture(new Rect(0, 0, 40/character3.hpmax * character3.hp,5), Bar_hp_red);
				else
					GUI.DrawTexture(new Rect(0, 0, 40/character3.hpmax * character3.hp,5), Bar_hp);
				// The second bar appears only while eat is strictly between zero and eatmax.
				if(character3.eat>0 && character3.eat < character3.eatmax)
					GUI.DrawTexture(new Rect(0, 6, 40/character3.eatmax * character3.eat,3), Bar_sp);				
				
				if(character3.hp <= 0)
					Destroy(this);
			}
			else if(character4){
				GUI.DrawTexture(new Rect(0, 0, 40/character4.HPmax * character4.health,5), Bar_hp);
				if(character4.health <= 0)
					Destroy(this);
			}
			else if(character5){
				GUI.DrawTexture(new Rect(0, 0, 40/character5.hpmax * character5.hp, 5), Bar_hp);
				if(character5.eat>0 && character5.eat < character5.eatmax)
					GUI.DrawTexture(new Rect(0, 10, 40/character5.eatmax * character5.eat,3), Bar_sp);
				
				if(character5.hp <= 0)
					Destroy(this);
			}
			else if(character6){
				GUI.DrawTexture(new Rect(0, 0, 40/character6.hpmax * character6.hp, 5), Bar_hp);
				if(character6.hp <= 0)
					Destroy(this);
			}
			else if(ragdoll_Animals){
				// For ragdolls the bar tracks eat rather than health.
				GUI.DrawTexture(new Rect(0, 0, bar_Length/ragdoll_Animals.eat_max * ragdoll_Animals.eat, 5), Bar_hp);
				if(ragdoll_Animals.eat <= 0)
					Destroy(this);
			}
			else if(character_dragon){
				GUI.DrawTexture(new Rect(0, 0, bar_Length/character_dragon.health_Max * character_dragon.health,5), Bar_hp);
				if(character_dragon.health <= 0)
					Destroy(this);
			}
			GUI.EndGroup();
		}
	}
	
	public virtual void CharacterHUD_SetOnOff (bool flag){
		onOff_Flag = flag;
	}
	
	public virtual void Search_Player (){
	    GameObject player = GameObject.FindGameObjectWithTag("Player");
	    if(player){
		    // If no Player is found, target keeps its old value and OnGUI returns early while it
		    // is null.
		    target = (Transform)player.GetComponent(typeof(Transform));
	    }
	}
}
