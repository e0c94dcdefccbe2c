/*
 * Plays one clip by activating its own object, waits until playback ends, runs a one-shot PushAct
 * callback, then deactivates itself; StopAus ends playback early and still fires that callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Audio : MonoBehaviour { 
    public Action PushAct;

    private AudioSource aus;
    private bool isBG;

    public void PlayAudio(AudioClip clip,float v,bool _isBG=false) {
        gameObject.SetActive(true);
        isBG = _isBG;
        StartCoroutine(PlayAu(clip,v));
    }

    private IEnumerator PlayAu(AudioClip _clip,float v) {
        if (aus == null) {
            aus = transform.GetComponent<AudioSource>();
        }
        aus.volume = v;
        aus.clip = _clip;
        if (isBG) {
            aus.loop = true;
        }
        aus.Play();
        // A looping background clip keeps playing, so for it this wait only ends through StopAus.
        yield return new WaitUntil(()=> !aus.isPlaying);
        if (PushAct != null) {
            PushAct();
            PushAct = null;
        }
        gameObject.SetActive(false);
        
    }
    public void StopAus() {
        aus.Stop();
        StopAllCoroutines();
        if (PushAct != null) {
            PushAct();
            PushAct = null;
        }
    }
}
