/*
 * Touch area that moves one player sprite between an inner and an outer horizontal lane. The
 * object named LeftControl drives PlayerLeft and FingerLeft, and any other name drives the right
 * pair; the lookup happens on the first pointer event. Pressing moves out to 3/8 of the screen
 * width and greys the finger image, releasing moves back to 1/8 and restores its color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BaseControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Transform player ;
    Image finger ;

    private void Init()
    {
        player = Game.instance.GetGamingData().allPlayer[transform.name == "LeftControl" ? "PlayerLeft" :"PlayerRight"];
        finger = Game.instance.GetGamingData().allFinger[transform.name == "LeftControl" ? "FingerLeft" : "FingerRight"].GetComponent<Image>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (player == null)
        {
            Init();
        }
        if (Game.instance.GetGamingData().isOver)
        {
            return;
        }
        AudioManager.PlayVoice("Click");
        // The left player's x is negated; on an 800-pixel-wide screen, press targets ±300 and
        // release ±100.
        PlayerMove(new Vector2(Game.instance.GetScreenHelp().allPositionX[1] * (player.name.Contains("Left") ? -1 : 1), player.transform.localPosition.y));
        finger.color = new Color(0.5f,0.5f, 0.5f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (player == null)
        {
            Init();
        }
        if (Game.instance.GetGamingData().isOver)
        {
            return;
        } AudioManager.PlayVoice("Click");
        PlayerMove(new Vector2(Game.instance.GetScreenHelp().allPositionX[0] * (player.name.Contains("Left") ? -1 : 1), player.transform.localPosition.y));
        finger.color = new Color(1, 1, 1);
    }

    private void PlayerMove(Vector2 targetPos)
    {
        // Only one move runs at a time: a new press or release cancels the previous glide.
        StopAllCoroutines();
        StartCoroutine(IeMove(targetPos));
    }

    IEnumerator IeMove(Vector2 temp)
    {
        while(Vector3.Distance(player.transform.localPosition, temp) >= 1 && !Game.instance.GetGamingData().isOver)
        {
            // Moves 40% of the remaining distance per frame and snaps once within 1 unit; if the
            // game ends mid-move the sprite stops where it is.
            player.transform.localPosition = Vector2.Lerp(player.transform.localPosition, temp, 0.4f);
            yield return null;
        }
        if (!Game.instance.GetGamingData().isOver)
        {
            player.transform.localPosition = temp;
        }
    }

}
