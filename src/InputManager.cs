/*
 * Polls ControlFreak2's CF2Input whenever UpdateInput runs and copies the results into public
 * fields that other code reads, such as the player states' check of charge. The fields keep their
 * values until the next UpdateInput call, so readers see the most recent poll.
 */
using UnityEngine;
using ControlFreak2;

public class InputManager
{
    //input config mapping
    [HideInInspector]
    public float moveX;
    [HideInInspector]
    public float moveY;
    [HideInInspector]
    public bool attack;
    [HideInInspector]
    public bool charge;
    [HideInInspector]
    public bool blockHold;
    [HideInInspector]
    public bool ki;
    [HideInInspector]
    public bool counter;
    [HideInInspector]
    public bool transformPress;
    [HideInInspector]
    public bool specialPress;
    [HideInInspector]
    public bool screenTab;

    public InputManager()
    {

    }

    public void UpdateInput()
    {
        moveX = ControlFreak2.CF2Input.GetAxis("Horizontal");
        moveY = ControlFreak2.CF2Input.GetAxis("Vertical");
        Vector2 move = new Vector2(moveX, moveY);
        // Normalizing stops diagonal input from exceeding length 1, e.g. (1,1) becomes about
        // (0.71,0.71); a shorter tilt keeps its length.
        if (move.magnitude > 1f) move.Normalize();
        moveX = move.x;
        moveY = move.y;
        // GetButtonDown is true only on the frame the button goes down, so attack, ki, counter,
        // transformPress, specialPress and screenTab act as one-shot presses.
        attack = ControlFreak2.CF2Input.GetButtonDown("ATK");
        ki = ControlFreak2.CF2Input.GetButtonDown("KI");
        counter = ControlFreak2.CF2Input.GetButtonDown("TELEPORT");
        transformPress = ControlFreak2.CF2Input.GetButtonDown("TRANSFORM_POWER");
        specialPress = ControlFreak2.CF2Input.GetButtonDown("SPECIAL");
        // GetButton stays true on every frame the button is held, so blockHold and charge report a
        // held state instead of a press.
        blockHold = ControlFreak2.CF2Input.GetButton("BLOCK");
        charge = ControlFreak2.CF2Input.GetButton("CHARGE");
        screenTab = ControlFreak2.CF2Input.GetButtonDown("SCREEN_TAB");
    }
}
