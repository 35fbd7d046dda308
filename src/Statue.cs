using System;
using UnityEngine;

//The statue doesn't need to be anything real fancy - it just goes on the statue.
[System.Serializable]
public class Statue : MonoBehaviour
{
    public StatueType mType;
    public int mCharge; //how much health it has (only used in actual statues)
    public Light mLight;
    public GameObject mGameObject;
    public GameObject mGameObject2;

    private float mLightRange;    

    public Statue()
    {
        mType = StatueType.health;
        mCharge = 100;
        mLight = null;
        mGameObject = null;
        mGameObject2 = null;
    }

    public void Start()
    {
        // The configured range is kept as the lit range, and the light starts dimmed to 1.
        if (mType == StatueType.lightSwitch)
        {
            mLightRange = mLight.range;
            mLight.range = 1;
        }
        // For every statue type, the linked objects start inactive and are toggled by Use.
        if (mGameObject)
            mGameObject.active = false;
        if (mGameObject2)
            mGameObject2.active = false;
    }
    
    public void Update()
    {

    }

    //uses the statue, takes the player as input and does things.  Returns the message to show, if any.
    public string Use( Player player )
    {
        if (mType == StatueType.health)
        {
            if (mCharge <= 0)
                return "The medicine cabinet is empty.";

            if (player.mHealth >= 100)
                return "You are not in need of healing.";

            // The heal is limited by both missing health and remaining charge. With the player at
            // 70 and 20 charge, it heals 20 and the charge reaches 0.
            int healAmount = 100 - player.mHealth;

            if (healAmount > mCharge)
                healAmount = mCharge;

            mCharge -= healAmount;
            player.mHealth += healAmount;

            return "" + healAmount + " health was restored by the medicine cabinet.";
        }
        if (mType == StatueType.lightSwitch)
        {
            // A range above 2 counts as lit, so each use flips between 1 and the saved range.
            if (mLight.range > 2)
                mLight.range = 1;
            else
                mLight.range = mLightRange;

            if (mGameObject != null)
                mGameObject.active = !mGameObject.active;
            if (mGameObject2 != null)
                mGameObject2.active = !mGameObject2.active;
        }
        if (mType == StatueType.heater)
        {
            // One heater component is used up per activation. Without one, nothing changes.
            if (player.mInventory[(int)ItemType.heaterComponent] > 0)
            {
                player.mInventory[(int)ItemType.heaterComponent]--;
                if (mGameObject != null)
                    mGameObject.active = !mGameObject.active;
                if (mGameObject2 != null)
                    mGameObject2.active = !mGameObject2.active;
            }
        }
        if (mType == StatueType.@lock)
        {
            // One key opens the lock and wins the game.
            if (player.mInventory[(int)ItemType.key] > 0)
            {
                player.mInventory[(int)ItemType.key]--;
                if (mGameObject != null)
                    mGameObject.active = !mGameObject.active;
                if (mGameObject2 != null)
                    mGameObject2.active = !mGameObject2.active;

                player.mWin = true;
            }
        }
        // The light, heater and lock types return no message, yet Player still resets the message
        // fade.
        return null;
    }

	public void Main(){}
}
