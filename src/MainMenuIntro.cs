/*
 * Plays the "intro" clip and then, once it stops, the "play" clip. Meanwhile one of two bat
 * animations is shown at random intervals. The first bat comes after 2–5 seconds and each later
 * one after 6–12.
 */
using System;
using UnityEngine;

public class MainMenuIntro : MonoBehaviour
{
	[SerializeField] public Animation batz1;
	[SerializeField] public Animation batz2;
	Animation currentAnim;
	bool firstAnimFinished;
	float batzTimer;

	void Awake()
	{
		// Both bats stay hidden until the first random pick.
		batz1.gameObject.SetActive(false);
		batz2.gameObject.SetActive(false);
	}

	void Start()
	{
		gameObject.GetComponent<Animation>().Play("intro");
		batzTimer = UnityEngine.Random.Range(2f,5f);
	}

	void Update()
	{
		if(!firstAnimFinished)
		{
			if(!GetComponent<Animation>().isPlaying)
			{
				firstAnimFinished = true;
				gameObject.GetComponent<Animation>().Play("play");
			}
		}

		batzTimer-=Time.deltaTime;
		if(batzTimer<=0)
		{
			batzTimer = UnityEngine.Random.Range(6f,12f);

			// The integer Range gives 1–99, so rnd < 50 chooses the first bat 49 times in 99.
			int rnd = UnityEngine.Random.Range(1,100);
			if(rnd < 50)
			{
				batz1.gameObject.SetActive(true);
				batz1.Play("Take 001");
				currentAnim = batz1;

				batz2.gameObject.SetActive(false);
			}
			else
			{
				batz2.gameObject.SetActive(true);
				batz2.Play("Take 001");
				currentAnim = batz2;

				batz1.gameObject.SetActive(false);
			}
		}

		if(currentAnim!=null)
		{
			// The bat that played last is hidden once its clip ends.
			if(!currentAnim.isPlaying)
			{
				currentAnim.gameObject.SetActive(false);
			}
		}
	}
}
