/*
 * Timing power meter. ActivePowerBar clears the labels, sets the animator speed to 1 and shows the
 * bar. OnClickBar freezes the animator and marks the bar done, so GetPower reads the fill at the
 * moment of the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerBar : MonoBehaviour
{
    public Image        IMG_BAR;
    public Animator     anim;
    public Text         LBL_SCORE;
    public Text         LBL_RESULT;

    private bool        _isDone;
    public bool         IsDone  { get { return _isDone;  } }

    public void ActivePowerBar()
    {
        _isDone     = false;
        anim.speed  = 1f;
        LBL_SCORE.text  = string.Empty;
        LBL_RESULT.text = string.Empty;
        this.gameObject.SetActive(true);
    }

    public void DisablePowerBar()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickBar()
    {
        _isDone     = true;
        anim.speed  = 0f;
    }

    public int GetPower()
    {
        // Fill 0..1 maps to 0..1000 with truncation: 0.4567 gives 456.
        return (int)(IMG_BAR.fillAmount * 1000f);
    }

    public void SetResult(string score, string result)
    {
        LBL_SCORE.text  = score;
        LBL_RESULT.text = result;
    }
}
