using System;
using System.Linq;
using UnityEngine;

/*
 * Represents the player.  This is the RPGCreature on the player, as well as a bunch of other stuff.
 */
[System.Serializable]
public class Player : RPGCreature
{
    //Public fields
    public bool mInBattle; //we may cut this in favour of a simple comparison against the battle field.
    public Font mFont;
    public Font mStoryFont;

    public AttackSet mAttacks;
    public Texture mHealthBack;
	public Texture mHealthFront;
    public Texture mReticle;
    public GameObject mRespawn;
    public bool mWin;

    public Player()
    {
        mInBattle = false;
        mRespawn = null;
        mWin = false;
        mBattle = null;
        mCurrentText = null;
        mCurrentItem = null;
        mCurrentStatue = null;
        // Item types are cast straight to indices, one slot for each ItemType value.
        mInventory = new int[(int)ItemType.count];
        mAttackToAdd = "";
        mScreenMessage = "";
        mMessageBrightness = 0;
        mLastEnemy = null;
        mShowReplaceGUI = false;
        mGraceTimer = 0;
        mStoryString = "";
        mStoryFullString = "";
        mStoryStringDecayTimer = 0;
        mStoryPoint = 0;
        mStoryPointTicker = 0;
        mRespawnHealth = 60;
        mTotalSecrets = 14;
    }

    //Private fields
    private Battle					mBattle; //The battle this character is in, if any.
    private StoryText				mCurrentText; //current text the player is hovering the reticule over
    private Item					mCurrentItem; //current item the player is hovering the reticule over
    private Statue mCurrentStatue;

    public int[]					mInventory; //an array of ints of items that have been picked up
    public string					mAttackToAdd; //for when the user finds a new attack, temporarily holds the new attack until it beats/replaces one.
    private string					mScreenMessage; //Message sent to the screen, for indications pop-ups, secret pickups, etc
    private int						mMessageBrightness; //brightness of the message on the screen
    private TextEnemy				mLastEnemy; //for when the player dies, resets the last enemy they fought.
    private bool					mShowReplaceGUI;
    private int						mGraceTimer; //A timer that says how long to wait before the enemies can pick the player to fight again

    private string					mStoryString; //The string representing the story text currently being displayed on the screen
    private string					mStoryFullString; //Whereas the above is the current state of the "typewriter" animation this is the real complete string that we intend to show to the user.
    private int						mStoryStringDecayTimer; //this makes the entire string "slide off screen" one character at a time after mStoryString is showing, 1 every physics frame.
    private int						mStoryPoint; //display "typewriter" animation
    private int						mStoryPointTicker; //two counters means 60hz for physics frames
	private int						mRespawnHealth; //Used so that the player cannot effectively heal their way past checkpoints - healing is incremental

    private int						mTotalSecrets; //Max secrets, so the player knows how many are left to find.

    /* Called when the game starts.
     */
    public void Start()
    {
		// Slot 0 of the attack set is overwritten with "Confusion" on every start, whatever the
		// inspector holds.
		for (int a = 0; a < mInventory.Length; ++a )
			mInventory[a] = 0;		
		
        //for now we'll always have Confusion.
        mType = CreatureType.Ty_Player;
        mBattle = null;
        mAttacks.attack[0] = "Confusion";

        Screen.lockCursor = true;
		
		
    }

    /*
     * Inherited from RPGcreature.  
     */
	public override void Update()
	{
        if (Input.GetMouseButtonDown(0))
        {
            if (mCurrentText != null )
            {
                // Clicks during the typewriter animation are ignored. A new line is fetched only
                // once every character has been shown.
                if ( mStoryPoint >= mStoryFullString.Length ) //moves on to the next line when the "animation" has completed
                {
                    mStoryFullString = mCurrentText.NextLine();
                    mStoryPoint = 0;
                    mStoryPointTicker = 1;
                    mStoryString = "";
                    // The finished line stays fully shown for 200 physics steps before it starts
                    // trimming.
                    mStoryStringDecayTimer = 200;
                }
            }

            if (mCurrentItem != null)
            {
                ItemType type = mCurrentItem.mType;

                //inventory management
                if (mCurrentItem.mTrigger != null)
                    mCurrentItem.mTrigger.active = true;
				mInventory[(int)type] += 1;
                Destroy(mCurrentItem.gameObject);
                mScreenMessage = "You picked up a " + Item.GetTypeString((int)type) + ".";
                if (type == ItemType.secret)
                    mScreenMessage += " " + mInventory[(int)ItemType.secret] + "/" + mTotalSecrets;
                mMessageBrightness = 500;

            }

            if (mCurrentStatue != null)
            {
                mScreenMessage  = mCurrentStatue.Use(this);
                mMessageBrightness = 500;
                // Using any statue, not just a health one, becomes the respawn point. Respawn
                // reads mRespawn, and only this line sets it.
                mRespawn = mCurrentStatue.gameObject;
            }
            if (!mInBattle && mAttackToAdd == "")
                Screen.lockCursor = true;
        }
        // The targets are cleared after every Update and refilled by the OnGUI raycast. A click
        // therefore acts on what OnGUI found since the previous Update.
        mCurrentText = null;
        mCurrentItem = null;
        mCurrentStatue = null;
    }

    public void FixedUpdate()
    {
		if(mMessageBrightness > 0)
			--mMessageBrightness;
		if(mGraceTimer > 0) //If we're in the grace timer don't trigger battle
			--mGraceTimer;
		else
		{
			//See if the creature wants to battle.
			object[] creatures = GameObject.FindObjectsOfType(typeof(TextEnemy));
			foreach(TextEnemy creature in creatures )
			{
                // Checking mInBattle inside the loop means the first enemy that qualifies starts
                // the battle and the rest are skipped.
                if (!mInBattle && !creature.AllDead() )
                {

                    Vector3 creaturePosition = creature.transform.position;
                    Vector3 creatureCentre = creature.GetCentre();
                    Vector3 playerPosition = transform.position;
                    Vector3 linearPosition = playerPosition - creatureCentre;

                    //we test the centre of the creature instead of the creature position as some "creatures" may be taller than 1 block, and their
                    //position may be low enough to the ground to cause us checks to fail.

                    //see if we're roughly in the creatures sight radius (squared).
                    if (linearPosition.sqrMagnitude <= (creatureCentre - creaturePosition).sqrMagnitude + 12 * 12)
                    {
                        //find the cross product and divide by |length| to get the (real) distance between the "line" the creature is on and the player.
                        float distance = Vector3.Cross(playerPosition - creaturePosition, linearPosition).magnitude / Mathf.Sqrt(linearPosition.sqrMagnitude);
                        if (distance < 12)
                        {
                            //See if the player can see them
                            RaycastHit hit = new RaycastHit();
                            // The battle starts only if nothing is hit within 12 units. Layers 2
                            // (Ignore Raycast) and 12 are left out of the test.
                            if (!Physics.Raycast(playerPosition, creaturePosition - playerPosition, out hit, 12, ~(1 << 2) & ~(1 << 12)))
                            {
                                mLastEnemy = creature;
                                float letterBonus = 1;
                                // Enemies that can teach an attack double the letter bonus.
                                if (creature.mAttackGained != "")
                                    letterBonus = 2;
                                mBattle = new Battle(new UnityScript.Lang.Array(new object[] { this }),
                                        creature.GetLetters(),
                                        mAttacks, creature.mAttacks, mInventory,
                                        letterBonus);
                                mInBattle = true;
                                (GetComponent(typeof(KeyCamera)) as KeyCamera).PointAt(creatureCentre);
                                Screen.lockCursor = false;
                                // The taught attack is stored when the battle starts. The replace
                                // prompt only shows once mBattle is null again.
                                mAttackToAdd = creature.mAttackGained;
                            }
                        }
                    }
                }
			}
		
		}
        // Story text only animates outside battle, one character per physics step.
        if(mBattle == null)
        {
            if(mStoryFullString != "")
            {
                if(mStoryPoint < mStoryFullString.Length)
                {
                    mStoryPoint += 1;
                    mStoryString = mStoryFullString.Substring(0, mStoryPoint);
                }
                else
                {
                    // After typing ends, the timer counts down from 200. Once it is negative, that
                    // many leading characters are dropped. A 30-character line shows in full for
                    // 200 steps and is cleared 30 steps later.
                    mStoryStringDecayTimer -= 1;
                    if(mStoryStringDecayTimer < 0)
                    {
                        int absStoryStringDecayTimer = mStoryStringDecayTimer * -1;
                        if (absStoryStringDecayTimer >= mStoryFullString.Length)
                        {
                            mStoryFullString = "";
                            mStoryString = "";
                        }
                        else
                            mStoryString = mStoryFullString.Substring(absStoryStringDecayTimer);
                    }

                }
            }
        }
    }

    /*
     * Handles the player's GUI
     */
	public void OnGUI()
	{
		GUI.skin.font = mFont;
		
		float healthBarHeight = 0.96f; //where the top of the health bar is.
		float bottomBarProportion = 0.04f; //how much of the screen height the bar at the bottom takes
		
		//on death, present the game over denouemont screen.
        if (mWin)
            GUI.Box(new Rect(Screen.width * 0.25f, Screen.height * 0.25f, Screen.width * 0.5f, Screen.height * 0.5f), StoryText.gStrings[104] /*win text*/);
        else if (mDead)
		{
			GUI.Box(new Rect(Screen.width * 0.25f, Screen.height * 0.25f, 
				  Screen.width * 0.5f, Screen.height * 0.5f), "You died!");
			
			if(GUI.Button(new Rect(Screen.width * 0.25f, Screen.height * 0.55f, 
				  Screen.width * 0.5f, Screen.height * 0.25f), "Click to respawn at the last health fountain."))
			{
				//reset the last enemy so they will fight again!
				if(mLastEnemy)
					mLastEnemy.Reset();
				mDead = false;
				// Respawn health starts at 60 and rises by 10 after each death: 60, 70, 80 and so
				// on, capped at the maximum of 100.
				mHealth = mRespawnHealth;
				if(mHealth > 100)
					mHealth = 100;
				mRespawnHealth += 10; //slighty more harder now
				mBattle = null;
				mInBattle = false;
                // The player is placed 3 units above the last used statue.
                transform.position = mRespawn.transform.position + new Vector3(0, 3, 0);
                mAttackToAdd = "";
			}
		}
		else if(mBattle != null)
		{
            // During battle the battle GUI replaces the story, reticle and message drawing.
            mBattle.DrawBattleGUI(mHealth); //All the battle GUI stuff goes in mBattle
		}
		else
		{
            //Handle the gui for story text
            //Handle the interactable item GUI
            GUIStyle gs = new GUIStyle(GUI.skin.label);
            gs.font = mStoryFont;
            GUI.color = new Color(0.75f, 0.75f, 1.0f);
            GUI.contentColor = new Color(0.75f, 0.75f, 1.0f);
            GUI.backgroundColor = new Color(0.75f, 0.75f, 1.0f);

            GUI.Label(new Rect(Screen.width * 0.5f-384, Screen.height * 0.5f-284, 384-64, 500), mStoryString, gs);
            RaycastHit hit = new RaycastHit();
            GUI.color = new Color(1.0f, 1.0f, 1.0f);
            GUI.contentColor = new Color(1.0f, 1.0f, 1.0f);
            GUI.backgroundColor = new Color(1.0f, 1.0f, 1.0f);
            // The forward ray has no layer mask. Whatever it hits first within 12 units is what
            // the next click acts on.
            if (Physics.Raycast(transform.position, transform.forward, out hit, 12 ))
            {
                GameObject gameObject = hit.collider.gameObject;
                mCurrentText = gameObject.GetComponent(typeof(StoryText)) as StoryText;
                mCurrentItem = gameObject.GetComponent(typeof(Item)) as Item;
                mCurrentStatue = gameObject.GetComponent(typeof(Statue)) as Statue;
                if (mCurrentText)
                {
                    GUI.Label(new Rect(Screen.width * 0.5f - 40, Screen.height * 0.5f + 32, 128, 32), "Click to talk");
                }
                if (mCurrentItem)
                {
                    GUI.Label(new Rect(Screen.width * 0.5f - 44, Screen.height * 0.5f + 32, 128, 32), "Click to pick up");
                }
                if (mCurrentStatue)
                {
                    GUI.Label(new Rect(Screen.width * 0.5f - 38, Screen.height * 0.5f + 32, 128, 32), "Click to use");
                }
                // The reticle is tinted while it rests on something usable.
                if (mCurrentText || mCurrentItem || mCurrentStatue)
                {
                    GUI.color = new Color(0.5f, 0.5f, 1.0f);
                    GUI.contentColor = new Color(0.5f, 0.5f, 1.0f);
                    GUI.backgroundColor = new Color(0.5f, 0.5f, 1.0f);
                }
            }

            GUI.DrawTexture(new Rect(Screen.width * 0.5f - 32, Screen.height * 0.5f - 32, 64, 64), mReticle, ScaleMode.ScaleAndCrop);
			
		    if(mAttackToAdd != "")
			{
                GUI.color = new Color(1.0f, 0.0f, 0.0f);
                GUI.contentColor = new Color(1.0f, 0.0f, 0.0f); 
                GUI.backgroundColor = new Color(1.0f, 0.0f, 0.0f);
			    int i;
			    // Find the first empty slot among the four. If there is none, i ends at 4 and the
			    // player must pick one to replace.
			    for( i = 0; i < 4; ++i) 
				    if( mAttacks.attack[i] == "" )
					    break;
			    mScreenMessage = "You gained the attack \"" + mAttackToAdd + "\"!";
			    // A GUI.Button returns true only on the click event, so the choice is applied
			    // during that same OnGUI call.
			    if( i >= 4 ) //need to replace one of the skills
			    {
				    GUI.Box(new Rect(0, Screen.height * 0.0f, Screen.width * 0.67f, Screen.height * 0.37f), "Which Attack do you want to replace?");
					if(GUI.Button(new Rect(Screen.width * 0.033f, Screen.height * 0.07f, Screen.width * 0.267f, Screen.height * 0.12f),mAttacks.attack[0] ))
						i = 0;
				    if(GUI.Button(new Rect(Screen.width * 0.033f, Screen.height * 0.22f, Screen.width * 0.267f, Screen.height * 0.12f), mAttacks.attack[1] ))
						i = 1;
					if(GUI.Button(new Rect(Screen.width * 0.367f, Screen.height * 0.07f, Screen.width * 0.267f, Screen.height * 0.12f), mAttacks.attack[2] ))
						i = 2;
					if(GUI.Button(new Rect(Screen.width * 0.367f, Screen.height * 0.22f, Screen.width * 0.267f, Screen.height * 0.12f), mAttacks.attack[3] ))
						i = 3;
                    if (i < 4)
                        mScreenMessage += " It replaced \"" + mAttacks.attack[i] + "\".";
			    }
			    if( i < 4 )
			    {
				    mAttacks.attack[i] = mAttackToAdd;
                    // The new attack is placed and the message fades. The cursor is relocked,
                    // which lets CanMove return true again.
                    mMessageBrightness = 500;
				    mAttackToAdd = "";
                    Screen.lockCursor = true;
			    }
			}
            else
            {
                // The message fades from white to black over 500 physics steps.
                GUI.color = new Color(mMessageBrightness / 500.0f, mMessageBrightness / 500.0f, mMessageBrightness / 500.0f);
                GUI.contentColor = new Color(mMessageBrightness / 500.0f, mMessageBrightness / 500.0f, mMessageBrightness / 500.0f);
                GUI.backgroundColor = new Color(mMessageBrightness / 500.0f, mMessageBrightness / 500.0f, mMessageBrightness / 500.0f);
                if (mMessageBrightness > 0)
                    GUI.Label(new Rect(0.0f, Screen.height * 0.93f - 15, Screen.width, Screen.height * 0.1f), mScreenMessage);
            }


		
		}
		
		// This is the aspect passed to DrawTexture. At 1600x900 it is 1600*67/3600, about 29.8.
		float aspectRatioComp = Screen.width * 67.0f / (4 * Screen.height); //A hack/kludge/fudge to get the decoration textures to be sized and shaped correctly, regardless of screen size.

        // In case we switched colors for other GUI elements
        GUI.color = new Color(1.0f, 1.0f, 1.0f);
        GUI.contentColor = new Color(1.0f, 1.0f, 1.0f);
        GUI.backgroundColor = new Color(1.0f, 1.0f, 1.0f);
        GUI.DrawTexture(new Rect(0.0f, Screen.height * healthBarHeight, Screen.width * 0.67f,
					 Screen.height * bottomBarProportion), mHealthBack, ScaleMode.ScaleAndCrop, true, aspectRatioComp);
		// The width is 0.0067 of the screen per health point, so 100 health matches the 0.67-wide
		// back bar.
		GUI.DrawTexture(new Rect(0.0f, Screen.height * healthBarHeight, Screen.width * 0.0067f * mHealth,
					 Screen.height * bottomBarProportion), mHealthFront, ScaleMode.ScaleAndCrop, true, aspectRatioComp);
		GUI.Label(new Rect(Screen.width * 0.30f, (Screen.height * (healthBarHeight + 0.015f)) - 15, Screen.width * 0.67f, Screen.height * 0.1f), "" + mHealth + "/100");
	}
	
    /*
     * called at the end of a battle, to reset the attack set for the player. If the player fled, disable combat for a few seconds.
     */
    public void EndFight(bool flee)
	{
        // Clearing the battle first makes CanMove true again unless an attack is still waiting.
        mBattle = null;
        mInBattle = false;
		if(!mDead) //if the player's dead they don't need to do this
		{
			if(flee)
			{
				(GetComponent(typeof(FPSWalker)) as FPSWalker).Reverse();
				
				// After fleeing, no enemy can start a fight for 150 physics steps, three seconds
				// at 50 steps a second, and the attack the enemy would have taught is not gained.
				mGraceTimer = 150;
				mAttackToAdd = "";
			}
			
			if(mAttackToAdd == "")
				Screen.lockCursor = true;
		}
		else
		{
			//reset the added attack
			mAttackToAdd = "";
		}
	}
    
	/*
	 * Trigger the cursor to lock back into the game.
	 */
	public void OnMouseDown()
	{
		if(!mInBattle)
			Screen.lockCursor = true;
	}
	
    /*
     * Returns if the character is in a state where it can move.  It can't move while in battle,
     * or when it has the potential new attack GUI displayed.
     */
	public bool CanMove()
	{
		// Movement is blocked in battle, while a new attack waits, on death and after winning.
		return mBattle == null && mAttackToAdd == "" && !mDead && !mWin;
	}

	public override void Main(){}
}
