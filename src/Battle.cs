using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The turn-based fight between the players and the letters of one enemy word. Player starts it
/// and draws it from OnGUI; it ends through each player's EndFight.
/// </summary>
[Serializable]
public class Battle {
	private UnityScript.Lang.Array mPlayers;
	private UnityScript.Lang.Array mLetters;
	private AttackSet mPlayerAttacks;
	private AttackSet mEnemyAttacks;
	private int[] mInventory;
	private float mLetterBonus;

	private BattleState mState = BattleState.BS_MAIN;
	private bool mDamageBoost = false; //the next attack does double damage
	private string mReport = ""; //what happened in the last turn, shown in BS_WATCH

	public Battle(UnityScript.Lang.Array players, UnityScript.Lang.Array letters, AttackSet playerAttacks,
	              AttackSet enemyAttacks, int[] inventory, float letterBonus) {
		mPlayers = players;
		mLetters = letters;
		mPlayerAttacks = playerAttacks;
		mEnemyAttacks = enemyAttacks;
		mInventory = inventory;
		mLetterBonus = letterBonus;
	}

	public void DrawBattleGUI(int health) {
		switch(mState) {
		case BattleState.BS_MAIN:
			GUI.Box(Slot(0), "Health: " + health + "/100");
			if(GUI.Button(Slot(1), "Attack")) mState = BattleState.BS_ATTACKMENU;
			if(GUI.Button(Slot(2), "Item")) mState = BattleState.BS_ITEMMENU;
			if(GUI.Button(Slot(3), "Flee")) EndFight(true);
			break;
		case BattleState.BS_ATTACKMENU:
			for(var i = 0; i < 4; ++i) {
				var name = mPlayerAttacks.attack[i];
				if(name != "" && GUI.Button(Slot(i), name)) Attack(name);
			}
			if(GUI.Button(Slot(4), "Back")) mState = BattleState.BS_MAIN;
			break;
		case BattleState.BS_ITEMMENU:
			var packs = mInventory[(int)ItemType.health];
			if(packs > 0 && GUI.Button(Slot(0), "Health (" + packs + ")")) {
				// The pack is kept when every player is already at full health.
				var healed = false;
				foreach(Player p in mPlayers) healed |= p.Heal(30);
				if(healed) UseItem(ItemType.health);
			}
			var boost = mInventory[(int)ItemType.damageBoost];
			if(boost > 0 && GUI.Button(Slot(1), "Damage boost (" + boost + ")")) {
				mDamageBoost = true;
				UseItem(ItemType.damageBoost);
			}
			if(GUI.Button(Slot(2), "Back")) mState = BattleState.BS_MAIN;
			break;
		case BattleState.BS_WATCH:
			GUI.Box(Slot(0), mReport);
			if(GUI.Button(Slot(1), "Continue")) {
				if(Alive() == 0) EndFight(false);
				else mState = BattleState.BS_MAIN;
			}
			break;
		}
	}

	/// <summary>
	/// Hits every living letter for 10, or 20 where the attack's name holds the letter, doubled
	/// once by a pending damage boost.
	/// </summary>
	private void Attack(string name) {
		foreach(TextLetter l in mLetters) {
			if(l.mDead) continue;
			var damage = name.ToLower().IndexOf(char.ToLower(l.mLetter)) >= 0 ? 20 : 10;
			if(mDamageBoost) damage *= 2;
			l.Damage(damage);
		}
		mDamageBoost = false;
		mReport = "You used " + name + ".";
		EnemyTurn();
	}

	private void UseItem(ItemType type) {
		mInventory[(int)type] -= 1;
		mReport = "You used a " + Item.GetTypeString((int)type) + ".";
		EnemyTurn();
	}

	/// <summary>
	/// Each living letter hits every player for 1 times the letter bonus, with one of the enemy's
	/// attacks picked at random. A dead player ends the battle at once.
	/// </summary>
	private void EnemyTurn() {
		var alive = Alive();
		mReport += " " + alive + " letters left.";
		mState = BattleState.BS_WATCH;
		if(alive == 0) return;

		var attack = "";
		var found = 0;
		foreach(var a in mEnemyAttacks.attack)
			if(a != "" && Random.Range(0, ++found) == 0) attack = a;
		var damage = (int)(1 * mLetterBonus);
		var dead = false;
		foreach(Player p in mPlayers)
			for(var i = 0; i < alive; ++i)
				dead |= p.Damage(damage);
		mReport += " The enemy used " + attack + ". You took " + alive * damage + " damage.";
		if(dead) EndFight(false);
	}

	// How many letters are still alive; none left is TextEnemy.AllDead's rule for a win.
	private int Alive() {
		var alive = 0;
		foreach(TextLetter l in mLetters)
			if(!l.mDead) alive += 1;
		return alive;
	}

	private void EndFight(bool flee) {
		foreach(Player p in mPlayers) p.EndFight(flee);
	}

	private static Rect Slot(int i) {
		return new Rect(Screen.width * 0.25f, Screen.height * (0.5f + 0.08f * i), Screen.width * 0.5f, Screen.height * 0.07f);
	}
}
