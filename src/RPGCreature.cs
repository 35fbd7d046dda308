using System;
using UnityEngine;

/*
 * An creature in the game that has health/damage
 */
[System.Serializable]
public class RPGCreature : MonoBehaviour
{
    //public fields
	public int					mHealth; //Health for the creature
	public bool					mDead; //Whether the creature is dead or not
    public CreatureType			mType; //The type of the creature

	public RPGCreature()
	{
        //innitialize defaults
		mHealth = 100;
		mDead = false;
        mType = CreatureType.Ty_None;
	}

	public virtual void Update() {
	}

    /*
     * Damages the creature, killing it if its health becomes 0.  
     * Returns true if the creature has died, false if it is still alive.
     */
	public virtual bool Damage(int damage)
	{
		// Damage only applies while health is above zero. A creature already at zero or below
		// stays unchanged and reports dead again.
		if (mHealth > 0)
		{
			mHealth -= damage;
			if (mHealth <= 0)
			{
				Die();
				return true;//true if the PC has died
			}
			else
				return false;
		}
		else
			return true;
	}

	public virtual void Die()
	{
		mDead = true;
	}

    /*
     * Heal the creature with the given amount of healing.  
     * Returns true if the creature was healed, or false if healing could not apply (e.g. full health)
     */
	public virtual bool Heal(int h)
	{
		// Healing is refused at 100 or more, otherwise capped at 100. For example, 95 healed by 20
		// becomes 100 and returns true.
		if(mHealth >= 100)
			return false;
		else
		{
			mHealth += h;
			if(mHealth > 100)
				mHealth = 100;
			return true;
		}
	}

	public virtual void Main(){}
}
