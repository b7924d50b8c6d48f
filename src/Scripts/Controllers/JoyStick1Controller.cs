/*
 * Forwards on-screen joystick and button press and release events to the HeroController of the
 * Player-tagged object, mapping the Up and Down handlers to the hero's Top and Bottom methods.
 */
using UnityEngine;

public class JoyStick1Controller : MonoBehaviour {
    private HeroController heroController;

    void Start () {
        // Looked up once in Start, so every handler assumes a Player-tagged object with a
        // HeroController exists by then; otherwise the handlers throw.
        heroController = GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>();
    }

    void Update () {
    }

    public void RightDown () {
        heroController.RightDown();
    }

    public void RightUp () {
        heroController.RightUp();
    }

    public void LeftDown () {
        heroController.LeftDown();
    }

    public void LeftUp () {
        heroController.LeftUp();
    }

    public void UpDown () {
        heroController.TopDown();
    }

    public void UpUp () {
        heroController.TopUp();
    }

    public void DownDown () {
        heroController.BottomDown();
    }

    public void DownUp () {
        heroController.BottomUp();
    }

    public void JumpDown () {
        heroController.Jump();
    }

    public void JumpUp () {
    }

    public void AttackDown () {
        heroController.AttackDown();
    }

    public void AttackMPDown () {
        heroController.AttackMp();
    }
}
