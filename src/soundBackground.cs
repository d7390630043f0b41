/*
 * Plays background music on this object's AudioSource without looping. Every two seconds it checks
 * whether anything is playing, and if not, picks one of the five clips at random, so the same
 * track can play twice in a row.
 */
using UnityEngine;
using System.Collections;

public class soundBackground : MonoBehaviour
{

	//this script forms a loop playing the five background tracks we have available, giving us more nice ambiance sound effects while the user plays

    public AudioClip music1;
    public AudioClip music2;
    public AudioClip music3;
    public AudioClip music4;
    public AudioClip music5;

	public int musicnum;
	public AudioSource AudioS;


	public virtual void Start() {
		GetComponent<AudioSource>().loop = false;
		AudioS = GetComponent<AudioSource>();
		StartCoroutine(UpdateMusic());
	}

	
	public virtual System.Collections.IEnumerator UpdateMusic(){
		while (true){
			yield return new WaitForSeconds(2);
			if (AudioS.isPlaying == false) {
				// Range(0,5) yields 0 to 4, matching the five clips in playSound.
				musicnum = Random.Range(0,5);
				playSound(musicnum);
			}
		}
	}
	

	/// <summary>
	/// Plays the given track after a two-second wait.
	/// </summary>
	public virtual System.Collections.IEnumerator GoGoDelay(int mn){
			yield return new WaitForSeconds(2);
			playSound(mn);
	}
	
	/// <summary>
	/// A value outside 0 to 4 leaves the current clip in place and plays it again.
	/// </summary>
	public virtual void playSound(int snd) {
		if (snd == 0)
			GetComponent<AudioSource>().clip = music1;
		
		if (snd == 1)
			GetComponent<AudioSource>().clip = music2;

		if (snd == 2)
			GetComponent<AudioSource>().clip = music3;

		if (snd == 3)
			GetComponent<AudioSource>().clip = music4;

		if (snd == 4)
			GetComponent<AudioSource>().clip = music5;


		GetComponent<AudioSource>().Play();


	}
}
