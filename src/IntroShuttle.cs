/*
 * Plays the intro shuttle animation, using an expert sprite in expert mode, then after DURATION
 * seconds stops it and moves the object to y 1000.
 */
using UnityEngine;

public class IntroShuttle : Entity
{

    void Start()
    {

        if (UserSettings.I.expert)
        {
            GetComponentInChildren<tk2dAnimatedSprite>().Play("IntroShuttleExpert");
        }


        Invoke("Remove", DURATION);
        animation.Play(ANIMATION_NAME);
    }



    static string ANIMATION_NAME = "animation";
    static float DURATION = 6f;

    // wait for animation to finish
    void Remove()
    {
        animation.Stop();
        transform.position = new Vector3(0, 1000, 0);
    }

	
}
