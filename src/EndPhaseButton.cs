/*
 * Ends the current phase when the SkipTurn input is held long enough while the end-phase button is
 * interactable, draining the button image's fill as a countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPhaseButton : MonoBehaviour
{
    public float TimeTillSpaceEndsPhase = 1.0f;

    float endPhaseCooldown;
    GamePhases gamePhases;
    Button MyButton;
    Image MyImage;

    // Start is called before the first frame update
    void Start()
    {
        gamePhases = GameObject.FindGameObjectWithTag("Game").GetComponent<GamePhases>();
        MyButton = GameObject.FindGameObjectWithTag("EndPhaseButton").GetComponent<Button>();
        MyImage = GameObject.FindGameObjectWithTag("EndPhaseButton").GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (MyButton.IsInteractable())
        {
            EndTurnIfHeldSpace();
        }
    }

    void EndTurnIfHeldSpace()
    {
        if ((Input.GetAxisRaw("SkipTurn") > 0.01))
        {
            endPhaseCooldown -= Time.deltaTime;
        }
        else
        {
            endPhaseCooldown = TimeTillSpaceEndsPhase;
        }

        // The fill shows the fraction still to hold; with a 1 second hold time, 0.25 s held leaves
        // 0.75.
        MyImage.fillAmount = endPhaseCooldown / TimeTillSpaceEndsPhase;

        if (endPhaseCooldown <= 0)
        {
            gamePhases.EndCurrentPhase();
            // Restarts the countdown, so a held key needs another full hold before it ends the
            // next phase.
            endPhaseCooldown = TimeTillSpaceEndsPhase;
        }
    }
}
