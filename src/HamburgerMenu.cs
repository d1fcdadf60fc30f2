/*
 * Drives a slide-out side menu. Each hamburger click moves either the gallery screen or the start
 * menu holder, together with this header object, left and scales it to 0.9; the next click moves
 * them back. ClickedOnHamburger picks which body moves by checking whether the start menu's choose
 * panel is active, flips animationStatus and starts a pair of coroutines by name.
 * ClickedOnBackButton closes an open menu through that same method, or else steps back one screen.
 * Every coroutine picks its end values from Podesavanja.myAspectRatio and eases there with a
 * clamped Lerp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static LoaderSlicica;

public class HamburgerMenu : MonoBehaviour {

	public Animator headerAnimation;
	public Animator bodyAnimation;
	public Animator startMenuAnimation;
	/// <summary>
	/// True after an opening click and false after a closing one; it flips when the click arrives,
	/// not when the movement finishes.
	/// </summary>
	public bool animationStatus;

	public	GameObject	_creditsScreen;
	public	GameObject	_StartMenuHolderScreen;
	public	GameObject	_galleryScreen;

	/// <summary>
	/// Frame time summed by the running body or start-menu coroutine; times 10 it is the Lerp
	/// factor. All four of those coroutines share it, and it returns to 0 only when one of them
	/// reaches its target x.
	/// </summary>
	private float animationTime = 0f;
	/// <summary>
	/// The same kind of timer, used only by the two header coroutines.
	/// </summary>
	private	float animationHeaderTime = 0f;

	/// <summary>
	/// The eight dividers are resized together by SetDividers whenever an opening slide starts.
	/// </summary>
	public GameObject divider0;
	public GameObject divider1;
	public GameObject divider2;
	public GameObject divider3;
	public GameObject divider4;
	public GameObject divider5;
	public GameObject divider6;
	public GameObject divider7;

	private void OnEnable()
	{
		// Both Animators are reassigned on every enable, replacing any Inspector values; the
		// methods here move transforms directly rather than playing these Animators.
		headerAnimation = GetComponent<Animator>();
		bodyAnimation = GameObject.Find("Canvas").transform.GetChild(0).GetComponent<Animator>();

		// The start menu's canvas, two levels above its holder screen, found even while inactive. It
		// is activated first because GameObject.Find only returns active objects, and later calls
		// look it up by name.
		var startMenuCanvas = _StartMenuHolderScreen.transform.parent.parent.gameObject;
		if (startMenuCanvas.activeInHierarchy == false)
		{
			startMenuCanvas.SetActive(true);
		}
		startMenuAnimation = startMenuCanvas.transform.GetChild(0).GetComponent<Animator>();

		// Falls back to the first child of the object named "Canvas"; ClickedOnHamburger and
		// ClickedOnBackButton repeat this lookup before using the gallery.
		if (_galleryScreen == null)
		{
			_galleryScreen = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
		}
	}

	public void ClickedOnHamburger()
	{
        var sett = GameObject.Find("SettingsMenu");
        // Child 8 of the SettingsMenu's first child is hidden once a "Rated" PlayerPrefs key
        // exists and shown otherwise, and this is refreshed on every click; an active object named
        // SettingsMenu is required.
        if (PlayerPrefs.HasKey("Rated"))
            sett.transform.GetChild(0).GetChild(8).gameObject.SetActive(false);
        else
            sett.transform.GetChild(0).GetChild(8).gameObject.SetActive(true);


        if (_galleryScreen == null)
		{
			_galleryScreen = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
		}

		var StartMenuChoose = GameObject.Find("StartMenuChooseCanvas").transform.GetChild(0).GetChild(0).gameObject;

		// If the choose panel is active, the start menu holder slides and the gallery is hidden;
		// otherwise the gallery is shown and slides while the start menu holder is hidden.
		if (StartMenuChoose.activeSelf)
		{
			_galleryScreen.SetActive (false);

            // The flag flips before the coroutines start, so a second click during a slide starts
            // the reverse pair while the forward pair may still be running on the same timers.
            if (!animationStatus)
			{
				animationStatus = true;
				StartCoroutine ("StartStartMenuAnimation");
				StartCoroutine ("StartHeaderAnimation");
			}
			else 
			{
				animationStatus = false;
				StartCoroutine ("ReverseStartMenuAnimation");
				StartCoroutine ("ReverseHeaderAnimation");
			}
		}
		else
		{
			_galleryScreen.SetActive (true);
			_StartMenuHolderScreen.SetActive (false);

            if (!animationStatus)
			{
				animationStatus = true;
				StartCoroutine ("StartBodyAnimation");
				StartCoroutine ("StartHeaderAnimation");
			}
			else 
			{
				animationStatus = false;
				StartCoroutine ("ReverseBodyAnimation");
				StartCoroutine ("ReverseHeaderAnimation");
			}
		}
	}

    /// <summary>
    /// Handles back in priority order: close an open menu; leave credits for the gallery; leave the
    /// start menu for the gallery; re-show a hidden gallery; otherwise close the current dialog or,
    /// with none open, show the quit dialog.
    /// </summary>
    public	void	ClickedOnBackButton()
    {
		Debug.Log("POZVAO BACK IZ DRUGE SCENE");
		
		// Reusing ClickedOnHamburger sets animationStatus back to false and reverses whichever
		// screen the choose panel currently selects.
		if (animationStatus == true)
		{
			Debug.Log("BACK 0");
			ClickedOnHamburger();
		}
		else
		{
			Debug.Log("BACK 1");

			Loader.EnableColiderForWiFiButton (true);

			if (_galleryScreen == null)
			{
				_galleryScreen = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
			}

			if (_creditsScreen.activeInHierarchy == true)
			{
				Debug.Log("BACK 2");
				_creditsScreen.SetActive (false);

				Debug.Log(_galleryScreen.name);
				_galleryScreen.SetActive (true);
				// Re-activates the first grandchild under the gallery's second child, which the
				// credits path expects visible on return.
				_galleryScreen.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive (true);

				// Returning from credits shows header child 1 and hides child 3; child 3 is shown
				// again below only if the start menu holder was also active.
				transform.GetChild (1).gameObject.SetActive (true);
				transform.GetChild (3).gameObject.SetActive (false);

				if (_StartMenuHolderScreen.activeInHierarchy == true)
				{
					Debug.Log("BACK 3");
					_StartMenuHolderScreen.SetActive (false);
					transform.GetChild (3).gameObject.SetActive (true);
				}
			}
			else if (_StartMenuHolderScreen.activeInHierarchy == true)
            {
				// With the start menu holder active and credits closed, the holder is hidden, the
				// gallery comes back with the same grandchild enabled, and header child 3 is
				// hidden.
				Debug.Log("BACK 4");
				_StartMenuHolderScreen.SetActive (false);
                _galleryScreen.SetActive(true);
				_galleryScreen.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive (true);

				transform.GetChild (3).gameObject.SetActive (false);
			}
			else if (_galleryScreen.activeInHierarchy == false)
			{
				Debug.Log("BACK 5");
				_galleryScreen.SetActive (true);
			}
			else
			{
				Debug.Log("BACK 6");
				// Hides whatever dialog DialogController reports as active; with none active, it
				// shows the first child of QuitDialogCanvas.
				var dialogController = GameObject.Find("DialogController").GetComponent<DialogController>();
				if(dialogController != null)
				{
					Debug.Log("BACK 7");
					GameObject activeDialog = dialogController.GetCurrentActiveDialog();
					if (activeDialog != null)
					{
						Debug.Log("BACK 8");
						activeDialog.SetActive(false);
					}
					else
					{
						Debug.Log("BACK 9");
						var canvasDialog = GameObject.Find("QuitDialogCanvas").transform.GetChild(0).gameObject;
						if (canvasDialog != null)
						{
							Debug.Log("BACK 10");
							canvasDialog.SetActive(true);
						}
					}
				}
			}
		}
    }

	/// <summary>
	/// Moves this header from (0,1024) to an aspect-dependent x at y 924 while scaling 1 to 0.9.
	/// Example for _1_2: at 0.05 s summed the factor is 0.5, giving position (-400, 974, 0) and
	/// scale 0.95.
	/// </summary>
	public IEnumerator StartHeaderAnimation()
	{
		Vector3 startPos = new Vector3();
		Vector3 endPos = new Vector3();
		Vector3 startSize = new Vector3();
		Vector3 endSize = new Vector3();

		if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
		{
			startPos = new Vector3 (0, 1024, 0);
			endPos = new Vector3 (-800, 924, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
		{
			startPos = new Vector3 (0, 1024, 0);
			endPos = new Vector3 (-1320, 924, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else 
		{
			startPos = new Vector3 (0, 1024, 0);
			endPos = new Vector3 (-950, 924, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}

		// Lerp clamps the factor at 1, so once the summed time reaches 0.1 s the x lands exactly
		// on endPos and the exact float comparison ends the loop. Each step waits at least 0.01 s
		// but adds only the last frame's Time.deltaTime, so the real duration can be longer than
		// 0.1 s.
		while (gameObject.transform.localPosition.x != endPos.x)
		{
			yield return new WaitForSeconds (0.01f);
			animationHeaderTime += Time.deltaTime;
			gameObject.transform.localPosition = Vector3.Lerp (startPos, endPos, animationHeaderTime * 10);
			gameObject.transform.localScale = Vector3.Lerp (startSize, endSize, animationHeaderTime * 10);
		}

		// Resetting the timer here makes the next header slide start from factor 0.
		if (gameObject.transform.localPosition.x == endPos.x)
		{
			animationHeaderTime = 0f;
			StopCoroutine ("StartHeaderAnimation");
		}
	}

	/// <summary>
	/// Mirrors StartHeaderAnimation with the same per-aspect values and the Lerp ends swapped,
	/// ending when x is back at 0.
	/// </summary>
	public IEnumerator ReverseHeaderAnimation()
	{
		Vector3 startPos = new Vector3();
		Vector3 endPos = new Vector3();
		Vector3 startSize = new Vector3();
		Vector3 endSize = new Vector3();

		if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
		{
			startPos = new Vector3 (0, 1024, 0);
			endPos = new Vector3 (-800, 924, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
		{
			startPos = new Vector3 (0, 1024, 0);
			endPos = new Vector3 (-1320, 924, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else 
		{
			startPos = new Vector3 (0, 1024, 0);
			endPos = new Vector3 (-950, 924, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}

		while (gameObject.transform.localPosition.x != startPos.x)
		{
			yield return new WaitForSeconds (0.01f);
			animationHeaderTime += Time.deltaTime;
			gameObject.transform.localPosition = Vector3.Lerp (endPos, startPos, animationHeaderTime * 10);
			gameObject.transform.localScale = Vector3.Lerp (endSize, startSize, animationHeaderTime * 10);
		}

		if (gameObject.transform.localPosition.x == startPos.x)
		{
			animationHeaderTime = 0f;
			StopCoroutine ("ReverseHeaderAnimation");
		}
	}

	/// <summary>
	/// Sets every divider's RectTransform.sizeDelta to the given width with a fixed height of 5;
	/// all eight divider fields must be assigned.
	/// </summary>
	public void SetDividers(float dividerWidth)
	{
		RectTransform dividerPos;

		dividerPos = divider0.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);

		dividerPos = divider1.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);

		dividerPos = divider2.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);

		dividerPos = divider3.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);

		dividerPos = divider4.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);

		dividerPos = divider5.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);

		dividerPos = divider6.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);

		dividerPos = divider7.transform.GetComponent<RectTransform>();
		dividerPos.sizeDelta = new Vector2(dividerWidth, 5);
	}

	/// <summary>
	/// Opening slide for the gallery. The divider width is 1024 for _1_2, 2048 for _3_4 and 1300
	/// otherwise, and the end x is -800, -1320 or -950 respectively.
	/// </summary>
	public IEnumerator StartBodyAnimation()
	{
		Vector3 startPos = new Vector3 ();
		Vector3 endPos = new Vector3 ();
		Vector3 startSize = new Vector3 ();
		Vector3 endSize = new Vector3 ();

		float dividerWidth = 0f;

		if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-800, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
			dividerWidth = 1024;
		}
		else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-1320, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
			dividerWidth = 2048;
		}
		else 
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-950, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
			dividerWidth = 1300;
		}

		SetDividers(dividerWidth);

		// Before moving, this activates the third child of Canvas's first child and the gallery's
		// first child; ReverseBodyAnimation turns both off before sliding back.
		var blockerGalleryScreen = GameObject.Find("Canvas").transform.GetChild(0).GetChild(2).gameObject;
		blockerGalleryScreen.SetActive (true);
        _galleryScreen.transform.GetChild(0).gameObject.SetActive (true);
    
		while (_galleryScreen.transform.localPosition.x != endPos.x)
		{
			yield return new WaitForSeconds (0.01f);
			animationTime += Time.deltaTime;
			_galleryScreen.transform.localPosition = Vector3.Lerp (startPos, endPos, animationTime * 10);
			_galleryScreen.transform.localScale = Vector3.Lerp (startSize, endSize, animationTime * 10);
		}

		if (_galleryScreen.transform.localPosition.x == endPos.x)
		{
            animationTime = 0f;
			StopCoroutine ("StartBodyAnimation");
		}
	}

	/// <summary>
	/// Closing mirror of StartBodyAnimation; it leaves the divider widths as they are.
	/// </summary>
	public IEnumerator ReverseBodyAnimation()
	{
		Vector3 startPos = new Vector3 ();
		Vector3 endPos = new Vector3 ();
		Vector3 startSize = new Vector3 ();
		Vector3 endSize = new Vector3 ();

		if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-800, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-1320, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else 
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-950, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}

		var blockerGalleryScreen = GameObject.Find("Canvas").transform.GetChild(0).GetChild(2).gameObject;
		blockerGalleryScreen.SetActive (false);
		_galleryScreen.transform.GetChild (0).gameObject.SetActive (false);
		while (_galleryScreen.transform.localPosition.x != startPos.x)
		{
			yield return new WaitForSeconds (0.01f);
			animationTime += Time.deltaTime;
			_galleryScreen.transform.localPosition = Vector3.Lerp (endPos, startPos, animationTime * 10);
			_galleryScreen.transform.localScale = Vector3.Lerp (endSize, startSize, animationTime * 10);
		}

		if (_galleryScreen.transform.localPosition.x == startPos.x)
		{
			animationTime = 0f;
			StopCoroutine ("ReverseBodyAnimation");
		}
	}

	/// <summary>
	/// Opening slide for the start menu holder. Its end points differ from the gallery's, and the
	/// _3_4 and default cases also drop y by 20.
	/// </summary>
	public IEnumerator StartStartMenuAnimation()
	{
		Vector3 startPos = new Vector3 ();
		Vector3 endPos = new Vector3 ();
		Vector3 startSize = new Vector3 ();
		Vector3 endSize = new Vector3 ();

		float dividerWidth = 0f;

		// Child 7 of the holder is shown before the slide and hidden again at the start of
		// ReverseStartMenuAnimation.
		_StartMenuHolderScreen.transform.GetChild(7).gameObject.SetActive(true);

		if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-900, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
			dividerWidth = 1024;

			// Only the _1_2 case resizes the holder to sizeDelta (-310, 55), and
			// ReverseStartMenuAnimation leaves that size in place.
			_StartMenuHolderScreen.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(-310, 55);
		}
		else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-1360, -20, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
			dividerWidth = 2048;
		}
		else 
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-1165, -20, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
			dividerWidth = 1300;
		}

		SetDividers(dividerWidth);

		// The same clamped Lerp stop as the header: the loop ends once animationTime times 10
		// reaches 1 and x equals endPos exactly.
		while (_StartMenuHolderScreen.transform.localPosition.x != endPos.x)
		{
			yield return new WaitForSeconds (0.01f);
			animationTime += Time.deltaTime;
			_StartMenuHolderScreen.transform.localPosition = Vector3.Lerp (startPos, endPos, animationTime * 10);
			_StartMenuHolderScreen.transform.localScale = Vector3.Lerp (startSize, endSize, animationTime * 10);
		}

		if (_StartMenuHolderScreen.transform.localPosition.x == endPos.x)
		{
			animationTime = 0f;
			StopCoroutine ("StartStartMenuAnimation");
		}
	}

	 /// <summary>
	 /// Closing mirror of StartStartMenuAnimation with identical per-aspect end points; it does not
	 /// call SetDividers.
	 /// </summary>
	 public IEnumerator ReverseStartMenuAnimation()
	{
		Vector3 startPos = new Vector3 ();
		Vector3 endPos = new Vector3 ();
		Vector3 startSize = new Vector3 ();
		Vector3 endSize = new Vector3 ();

		_StartMenuHolderScreen.transform.GetChild(7).gameObject.SetActive(false);

		if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._1_2)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-900, 0, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else if (Podesavanja.myAspectRatio == Podesavanja.AspecRatio._3_4)
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-1360, -20, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}
		else 
		{
			startPos = new Vector3 (0, 0, 0);
			endPos = new Vector3 (-1165, -20, 0);
			startSize = new Vector3 (1, 1, 1);
			endSize = new Vector3 (0.9f, 0.9f, 1);
		}

		while (_StartMenuHolderScreen.transform.localPosition.x != startPos.x)
		{
			yield return new WaitForSeconds (0.01f);
			animationTime += Time.deltaTime;
			_StartMenuHolderScreen.transform.localPosition = Vector3.Lerp (endPos, startPos, animationTime * 10);
			_StartMenuHolderScreen.transform.localScale = Vector3.Lerp (endSize, startSize, animationTime * 10);
		}

		if (_StartMenuHolderScreen.transform.localPosition.x == startPos.x)
		{
			animationTime = 0f;
			StopCoroutine ("ReverseStartMenuAnimation");
		}
	}

}
