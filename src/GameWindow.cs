/*
 * Base component for UI windows. It can hide the window, destroy it, or play an animation in
 * reverse and then run a callback once that animation has stopped.
 */
using UnityEngine;
using System.Collections;

public class GameWindow : MonoBehaviour
{
    public void destroy()
    {
        if (gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

	public void close()
	{
		gameObject.SetActive (false);
	}

    public virtual void init()
    {
			
    }

 	/// <summary>
 	/// With the default speed of -1, the clip starts at its end and plays backwards.
 	/// </summary>
 	protected void playFinishAnimation(Animation anim, string animationStr, System.Action actionCallBack, float speed = -1)
	{
		anim.Stop ();
		anim [animationStr].normalizedTime = 1;
		anim [animationStr].speed = speed;
		anim.Play (animationStr);
		StartCoroutine (waitingEndCallBack (anim, animationStr, actionCallBack));
	}
	
	IEnumerator waitingEndCallBack (Animation anim, string animationStr, System.Action actionCallBack)
	{
		while (anim.isPlaying) {
			yield return null;
		}
		// Puts the clip back to its start at normal speed, so the next forward play behaves
		// normally.
		anim [animationStr].normalizedTime = 0;
		anim [animationStr].speed = 1;
		if (actionCallBack != null)
			actionCallBack ();
	}
}
