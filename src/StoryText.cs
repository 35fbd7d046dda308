/*
 * Types a scripted dialogue onto a TextMesh one character per physics step and hands alternate
 * lines back to the caller. mLineNumbers holds indices into the shared gStrings table: entries at
 * even positions are typed here, entries at odd positions are returned from NextLine for the
 * caller to show. Start fills the table once and clears the mesh, FixedUpdate reveals the current
 * even line, and repeated NextLine calls walk the list until the last entry destroys the object
 * and swaps the triggers.
 */
using System;
using UnityEngine;

[Serializable]
public class StoryText : MonoBehaviour {

	/// <summary>
	/// Indices into gStrings in speaking order; needs at least one entry, since FixedUpdate reads
	/// the first every step, and each must name a filled slot or Length throws on null.
	/// </summary>
	public int[] mLineNumbers;
	public GameObject mTrigger = null;
	public GameObject mReverseTrigger = null;

	private TextMesh mTextMesh;
	/// <summary>
	/// Position in mLineNumbers reached by NextLine; odd values mark a returned line, even values a
	/// typed one.
	/// </summary>
	private int mLine = 0;
	/// <summary>
	/// Position in mLineNumbers of the line on the mesh; it only ever takes even values.
	/// </summary>
	private int mLocalLine = 0;
	private int mStringPoint = 0;
	/// <summary>
	/// Fixed steps counted since the typed line began; reset only when a new even line starts.
	/// </summary>
	private int mStringPointTicker = 0;


	/// <summary>
	/// Shared by every instance and filled by whichever Start runs first; slots 0 to 104 are set
	/// and the rest stay null.
	/// </summary>
	public static string[] gStrings = new string[120];
	public static int gStringSpeed = 10;


	public void Start () {
		// A null first slot means the table is still empty, so later instances skip the
		// assignments.
		if(gStrings[0] == null) {
			gStrings[0] = "Hello...? Is\nsomeone there?";
			gStrings[1] = "Hello, yes. I'm here.";
			gStrings[2] = "I'm scared...\nit's dark.";
			gStrings[3] = "I think it's safe. Do you know where we are?";
			gStrings[4] = "No. I can't\nremember.";
			gStrings[5] = "I can't remember either, but I think I see some light over to the right.";
			gStrings[6] = "Don't leave\nme alone! \nIt's dark!";
			gStrings[7] = "Of course not. Let's go.";
			gStrings[8] = "Are you cold?\nI am.";
			gStrings[9] = "A little bit. Don't worry, we'll find somewhere warm.";
			gStrings[10] = "Where are we?";
			gStrings[11] = "I asked you that earlier. I don't know.";
			gStrings[12] = "Oh wow! There's\na big light on \nthat tower.";
			gStrings[13] = "Yes, there is. Let's see if we can find a way up, there might be someone there.";
			gStrings[14] = "Are we lost?";
			gStrings[15] = "A little bit, yes.";
			gStrings[16] = "Where are we\n going then?";
			gStrings[17] = "We're trying to find somewhere warmer, I suppose.";
			gStrings[18] = "What if we\nnever find\nanything?";
			gStrings[19] = "I hope that doesn't happen.";
			gStrings[20] = "But what if it\ndoes?";
			gStrings[21] = "Well, maybe someone will find us instead.";
			gStrings[22] = "You don't know\nthat!";
			gStrings[23] = "So?";
			gStrings[24] = "Are you scared?";
			gStrings[25] = "                \nCome on, I think I feel a breeze.";
			gStrings[26] = "What is that?\nIt's cold!";
			gStrings[27] = "What? Do you mean the wind?";
			gStrings[28] = "What's ... wind?";
			gStrings[29] = "You don't know what wind is?";
			gStrings[30] = "Is it cold?";
			gStrings[31] = "Yes... but... well, let's find somewhere warmer.";
			gStrings[32] = "Test, test... is\nanyone still\noutside?";
			gStrings[33] = "Hello there. Any chance you can tell us where we are?";
			gStrings[34] = "I think you might\nknow that better\nthan I do.";
			gStrings[35] = "Please don't tell me you can't remember anything either.";
			gStrings[36] = "What? Um, it looks\nlike your radio is\nnear the edge. What's\nit like out there?";
			gStrings[37] = "Nice night. Cold, dark and windy. The edge of what?";
			gStrings[38] = "Windy? Okay, that's not good.";
			gStrings[39] = "Excuse me, but I really have no idea where we are. Even a city name would help.";
			gStrings[40] = "This is going to\nsound... no, wait. There\nshould be a light switch\nnear you. Hit it.";
			gStrings[41] = "I take it that's this red thing...";
			gStrings[42] = "Are you still there?";
			gStrings[43] = "Yes. Wow.";
			gStrings[44] = "Like the view?";
			gStrings[45] = "There's... a rather large crack.";
			gStrings[46] = "That's what's causing\nthe wind. You won't\nbe able to repair it.";
			gStrings[47] = "Where should we go?";
			gStrings[48] = "Everyone else has\nevacuated to the\ntower, which is near\nthe middle of the base.";
			gStrings[49] = "I think we saw that earlier.";
			gStrings[50] = "The path ahead of\nyou should turn towards\nthe tower.\nSee you soon.";
			gStrings[51] = "Yeah, see you.";
			gStrings[52] = "It's reeeally cold!\nAren't we there yet?";
			gStrings[53] = "Not quite, but if you keep moving you'll stay warmer.";
			gStrings[54] = "But my legs hurt.";
			gStrings[55] = "We'll see what we can do about warmth then.";
			gStrings[56] = "I don't like this.\nI want to go home.";
			gStrings[57] = "Is your home on Mars too?";
			gStrings[58] = "I think so. Is that\nwhere we are now?";
			gStrings[59] = "Apparently so, but I don't remember getting here. I must've hit my head pretty hard.";
			gStrings[60] = "It looks like you'll\nbe passing the storage\narea.";
			gStrings[61] = "Any chance it contains cold weather clothing?";
			gStrings[62] = "Not unless you want\nan environment suit, but\nit won't have any\nkid's sizes.";
			gStrings[63] = "I'll pass.";
			gStrings[64] = "There should be a\nspare heater element\nthere. Think you can\ngrab that?";
			gStrings[65] = "If that will get the heater on, it sounds like a great idea.";
			gStrings[66] = "Great. You can plug\nit in further ahead,\nthe main one got\nfried earlier.";
			gStrings[67] = "We're on our way.";
			gStrings[68] = "Grabbed the coils yet?";
			gStrings[69] = "Yes, we have. Let me guess, straight ahead?";
			gStrings[70] = "You got it. Normally\nthere's another path,\nbut that area was\nevacuated.";
			gStrings[71] = "How fast will it warm the place up? It's getting pretty chilly out here.";
			gStrings[72] = "Quite fast, especially\nnear the heater. A\nrepair crew is heading\nto fix the crack, too.";
			gStrings[73] = "Great, then it will be all back to normal... on Mars. Normal.";
			gStrings[74] = "You really don't\nremember?";
			gStrings[75] = "I think I'm getting flashes. In fact, I think I remember your voice.";
			gStrings[76] = "It's a pretty big base,\nwe might not have\nmet.";
			gStrings[77] = "I guess we'll see when I get there.";
			gStrings[78] = "Will we be warm\nsoon?";
			gStrings[79] = "Yes, we're nearly at the heater. Can you keep going until then?";
			gStrings[80] = "I can keep going if it\nmeans we'll be warm.";
			gStrings[81] = "We will be warm soon, I think they started repairing the crack.";
			gStrings[82] = "The base heater is\nback on, looks like\nyou did it!";
			gStrings[83] = "So what caused this crack anyway?";
			gStrings[84] = "Of all things... an\nexplosion. We think\nthe heater in that\narea was mis-aligned.";
			gStrings[85] = "All this from a piece of faulty equipment?";
			gStrings[86] = "Actually, it wasn't so\nmuch faulty as human\nerror in repairing it.";
			gStrings[87] = "They sent a mechanic to Mars who can't even repair a heater?";
			gStrings[88] = "How do you know the\nmechanic wasn't you?";
			gStrings[89] = "I just fixed the heater in this area perfectly fine, thank you.";
			gStrings[90] = "And it wasn't you,\nanyway. We're trying to\nfigure out just\nwho it was.";
			gStrings[91] = "Make sure to give them a kick for me.";
			gStrings[92] = "Can we stay here\nfor a bit? I like\nthe heater.";
			gStrings[93] = "Sure, but it will be warming up everywhere. That was the base environment core.";
			gStrings[94] = "Environment? Is that\nlike wind?";
			gStrings[95] = "A bit like that. Anyway, you must be getting tired from all this walking.";
			gStrings[96] = "I want to go inside.\nI'm not meant to\nbe up this late.";
			gStrings[97] = "We'll be at the tower soon.";
			gStrings[98] = "Oh, by the way, you'll\nneed a key to get\ninto the upper tower\nlevels.";
			gStrings[99] = "A key you say? I don't seem to have any on me...";
			gStrings[100] = "There should be one\non the path before you\nget here.";
			gStrings[101] = "Were you just going to leave me locked out?";
			gStrings[102] = "Honestly, people are\ntrying to sleep and\ndon't like answering\nthe door.";
			gStrings[103] = "Glad to see you're being helpful.";
			gStrings[104] = "The Key\nCreated by Jordan Blake\n(Gamewright)\n\nMars, Phobos and Deimos images are\ncourtesy of NASA/JPL-Caltech.\nThank you for playing!";
		}

		// This object must carry a TextMesh, or every later write to mTextMesh throws.
		mTextMesh = (TextMesh) GetComponent(typeof(TextMesh));
		mTextMesh.text = string.Empty;
		// The reverse trigger stays hidden until NextLine ends the exchange.
		if(mReverseTrigger) mReverseTrigger.active = false;
	}

	public void Update() {

	}

	public void FixedUpdate() {

		// Once the whole line is shown nothing more is written until NextLine starts another.
		if(mStringPoint < gStrings[mLineNumbers[mLocalLine]].Length) {
			mStringPointTicker += 1;
			// The ticker is not reset after each character, so gStringSpeed only delays the start:
			// with 10, steps one to nine show nothing, step ten shows one character, step eleven
			// two, and so on.
			if(mStringPointTicker >= gStringSpeed) {
				mStringPoint += 1;
				// Shows the first mStringPoint characters, so the text grows in place.
				mTextMesh.text = gStrings[mLineNumbers[mLocalLine]].Substring(0, mStringPoint);
			}
		} 

	}

	/// <summary>
	/// Advances the dialogue by one entry, returning the odd-position line for the caller to show,
	/// or an empty string when there is nothing to show. Calls made while a line is still typing do
	/// nothing. Example with {0,1,2,3}: once gStrings[0] is typed a call returns gStrings[1]; the
	/// next starts typing gStrings[2]; once that is typed the call returns gStrings[3] and ends the
	/// exchange.
	/// </summary>
	public string NextLine() {
		// Measured on the even line held by the mesh, which stays fully typed while an odd line is
		// out, so the call after an odd line moves straight on.
		bool lineTyped = mStringPoint >= gStrings[mLineNumbers[mLocalLine]].Length;
		// Reaching the last entry ends the exchange once it is fully typed: the object goes,
		// mTrigger is removed and the reverse trigger shown.
		if(mLine >= mLineNumbers.Length - 1 && lineTyped) {
			// Unity defers Destroy to the end of the frame, so the trigger calls below still run.
			Destroy(gameObject);
			if(mTrigger != null) Destroy(mTrigger);
			if(mReverseTrigger) mReverseTrigger.active = true;
			return string.Empty;
		}

		if(lineTyped) {
			mLine += 1;
			// Even positions belong to this object: the new line becomes current and FixedUpdate
			// types it from nothing.
			if(mLine % 2 == 0) {
				mLocalLine = mLine;
				mStringPoint = 0;
				mStringPointTicker = 0;
				mTextMesh.text = string.Empty;
				return string.Empty;
			} else {
				// If the returned odd entry is the last one, the exchange ends now and its text is
				// still handed back; an odd-length list instead ends at the top check, returning
				// empty.
				if(mLine >= mLineNumbers.Length - 1) {
					Destroy(gameObject);
					if(mTrigger != null) Destroy(mTrigger);
					if(mReverseTrigger) mReverseTrigger.active = true;
				}
				return gStrings[mLineNumbers[mLine]];
			}
		}
		return string.Empty;
	}
}
