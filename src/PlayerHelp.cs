/*
 * Registers a player object with the game by name and in its replay and revive lists. It ends the
 * round on its first contact with an Enemy-tagged collider and resets the death animation on
 * replay or revival.
 */
using System.Collections.Generic;
using UnityEngine;
using static AllInterFace;

public class PlayerHelp : MonoBehaviour, IAgainGame, IResurgenceGame {
    private void Awake() {
        Game.instance.GetGamingData().allPlayer[transform.name] = transform;
        Game.instance.allIResurgenceGameList.Add(this);
        Game.instance.allIAgainGameList.Add(this);
    }

    private void OnDestroy() {
        Game.instance.allIResurgenceGameList.Remove(this);
        Game.instance.allIAgainGameList.Remove(this);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        // With isOver set by the first enemy hit, later overlaps in the same round don't repeat
        // the game-over sequence.
        if (Game.instance.GetGamingData().isOver) {
            return;
        }
        if (collision.tag == "Enemy") {
            Game.instance.GetGamingData().isOver = true;
            Game.instance.PlayerOver();
            transform.GetChild(0).GetComponent<Animator>().SetTrigger("PlayerDie");
            AudioManager.PlayVoice("GameOver", 0f);
            AudioManager.PhoneShake();
        }
    }

    public void Again() {
        // Switching the object off and on re-runs the disable and enable handlers of its
        // components before the animator check below.
        transform.gameObject.SetActive(false);
        transform.gameObject.SetActive(true);
        if (transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PlayerDie")) {
            transform.GetChild(0).GetComponent<Animator>().SetTrigger("PlayerInit");
        }
    }

    public void ResurgenceGame() {
        // PlayerInit fires only while the death state is showing, so a living player gets no stray
        // pending trigger.
        if (transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PlayerDie")) {
            transform.GetChild(0).GetComponent<Animator>().SetTrigger("PlayerInit");
        }
    }
}
