/*
 * Declares the enumerations shared by the game: the game phase, the player control mode, swipe
 * input, character animation state, axis, mission events, touch control flow, touch phase and the
 * open UI window.
 */
using UnityEngine;

public enum GameMode{
	ready,playing,finished
}

public enum CtrlMode{//بازیکن در چه حالتی است
	normal,fly,extraJump,kaleske,superMan,die
}

public enum PatternEnter{
	nothing,swipeLeft,swipeRight
}

public enum CharacterState {
	firstAnim,idle,left,right,run,jump,charkh, die1
}

public enum ConstraintAxis {
	X, Y, Z
}


/// <summary>
/// Most events come in groups of four, a base event followed by its Left, Mid and Right variants,
/// then item pick/use pairs and coin events.
/// </summary>
public enum MissionEvent
{
	jump,jumpLeft,jumpMid,jumpRight,
	crowl,crowlLeft,crowlMid,crowlRight,
	trip,tripLeft,tripMid,tripRight,
	colid, colidLeft, colidMid, colidRight, 
	pick00, use00, pick01, use01, 
	coin, spendCoin
}

public enum ControlState {
		WaitingForFirstTouch,
		WaitingForSecondTouch,
		MovingCharacter,
		WaitingForMovement,
		ZoomingCamera,
		RotatingCamera,
		WaitingForNoFingers
	}
	
public enum TouchState {
		tNone,
		tDown,
		tDrag,
		tUp
	}
	
public enum Window {
	off, character, shop, coin, highScore,score,earn
}
