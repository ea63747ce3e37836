/*
 * Turns the card's front on or off by its world x position, with a gap between the thresholds: the
 * front shows inside ±1 and hides outside ±2, so at x = 1.5 the current face stays.
 */
using UnityEngine;
public class CardFlipHelper : MonoBehaviour
{
    private bool showFront;
    private float borderHide = 2f;
    private float borderShow = 1f;

    private void Update()
    {
        if (showFront)
        {
            if (transform.position.x > borderHide || transform.position.x < -borderHide)
            {
                GetComponentInChildren<Animator>().SetBool("ShowFront", false);
                showFront = false;
            }
        }
        else
        {
            if (transform.position.x < borderShow && transform.position.x > -borderShow)
            {
                GetComponentInChildren<Animator>().SetBool("ShowFront", true);
                showFront = true;
            }
        }
    }
}
