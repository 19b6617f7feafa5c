/*
 * Sets the EnableParts bool on the assigned Animator when EnableIt runs.
 */
using UnityEngine;

public class Crystal_Ground : MonoBehaviour 
{
	public Animator CrystalAnimator;
	void EnableIt()
	{
		CrystalAnimator.SetBool("EnableParts", true);
	}
}
