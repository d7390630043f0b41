using UnityEngine;

// The colony's sounds on the main camera (and an astronaut's voice on the astronaut), by the codes the scripts play.
public class soundManager : MonoBehaviour
{
	public AudioClip deselect, voiceMale, voiceFemale, dozer, place, click, launchpad, demolish, build, tutorial, achievement;
	public AudioClip voiceMaleMove, voiceFemaleMove, dozerMove;

	public void playSound(int snd)
	{
		playSound(snd, 0);
	}

	// move 1: a unit's answer to a move order instead of its answer to being selected.
	public void playSound(int snd, int move)
	{
		AudioClip clip = null;
		if (snd == 0) clip = deselect;
		if (snd == 1) clip = move == 1 ? voiceMaleMove : voiceMale;
		if (snd == 100) clip = move == 1 ? voiceFemaleMove : voiceFemale;
		if (snd == 27) clip = move == 1 ? dozerMove : dozer;
		if (snd == 1000) clip = place;
		if (snd == 1001) clip = click;
		if (snd == 1002) clip = launchpad;
		if (snd == 1003) clip = demolish;
		if (snd == 1004) clip = build;
		if (snd == 1005) clip = tutorial;
		if (snd == 1008) clip = achievement;
		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().volume = GUIHandlerMars.hSliderValue;
		GetComponent<AudioSource>().Play();
	}
}
