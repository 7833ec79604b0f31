/*
 * Scrolls credit rows upward in an endless loop and crossfades a sequence of images behind them.
 * Start measures world units per screen pixel, splits the script into rows, fills the screen with
 * text objects and shows the first image. Each Update moves every row up. Once the top row passes
 * above the screen, it is replaced by the next script row placed below the last, and the list is
 * rotated. A three-state timer then fades the image quad out, swaps its texture, and fades it back
 * in.
 */
using UnityEngine;

using System.Collections.Generic;


[System.Serializable]
public class CreditsImageData {
	public int order;
	/// <summary>
	/// time is how long the image stays before fading out; zero or less keeps it shown.
	/// </summary>
	public Texture texture;
	public float x;
	public float y;
	/// <summary>
	/// Scale is applied to x and z only when both w and h are above zero.
	/// </summary>
	public float w, h;
	public float time;

	public CreditsImageData() {
	}
}

public class CreditsReel : MonoBehaviour {
	
	private class DisplayElement {
		public GameObject obj;
		/// <summary>
		/// Vertical space the row takes, from its "[n]" suffix or minimumHeight.
		/// </summary>
		public float height;
		
		public DisplayElement(GameObject obj, float height) {
			this.obj = obj;
			this.height = height;
		}
	}
	
	/// <summary>
	/// Script index of the row in the first display slot; it goes up by one on each recycle.
	/// </summary>
	public int textLineOffset;
	
	public float verticalOffset = 32f;
	public float verticalSpacing = 16f;
	
	public float minimumHeight = 32f;
	
	public float moveSpeed = 24f;
	public float tapMoveSpeed = 36f;
	
	public float fadeDuration = 1f;
	
	public GameObject[] textStyles = new GameObject[10];
	public CreditsImageData[] images;
	
	private string[] _textRows;
	private GameObject _imageQuad;
	private int _iImage;
	
	private float _nTimer;
	private int _iImageState;
	
	private float _pixelRatio;
	private float _actualSpeed;
	private float _setSpeed;
	
	/// <summary>
	/// Rows are split on '|'. "$d" at the start picks textStyles[d], and "[n]" at the end sets the
	/// row height. A row like "[800]" is an empty spacer 800 units tall.
	/// </summary>
	private string _sInputText = "[800]|$0WANTED[100]|$1[120]|$2CEO/Executive Producer|$3Alex Morgan[100]|$2Creative Director|$3Sam Carter[100]|$2Chief Technical Officer|$3Jordan Lee[100]|$2Programming|$3Chris Parker|$3Jordan Lee|$3Taylor Reed[100]|$2Animation|$3Robin Hayes[100]|$2Art & Music|$3Casey Brooks[100]|$2Interface art|$3Sam Carter|$3Casey Brooks[100]|$2Sounds & QA|$3Jamie Ward[100]|$2Additional QA|$3Robin Hayes|$3Drew Ellis[100]|$2Additional Music|$3Pat Quinn|$3Kvx[100]";
	
	private List<DisplayElement> _display = new List<DisplayElement>();
	
	void Start() {
		_actualSpeed = moveSpeed;
		_pixelRatio = _getPixelRatio(GameObject.Find("Cam"));
		
		_splitText();
		_instantiateTextPrefabs();
		_imageSetup();
	}
	
	/// <summary>
	/// World-y distance between ray origins one screen pixel apart, i.e. world units per pixel for
	/// an orthographic camera.
	/// </summary>
	private float _getPixelRatio(GameObject camObject) {
		Camera cam = camObject.GetComponent<Camera>();
		
		Ray ray0 = cam.ScreenPointToRay (new Vector3(0, 0, 0));
		Ray ray1 = cam.ScreenPointToRay (new Vector3(0, 1, 0));
		
		return ray1.origin.y - ray0.origin.y;
		
	}
	
	private void _splitText() {
		_textRows = _sInputText.Split( new char[] {'|'} );
	}
	
	void Update() {
		bool bTouched = Input.touchCount > 0 || Input.GetMouseButton(0);
		
		_setSpeed = (!bTouched) ? moveSpeed : tapMoveSpeed;
		
		float dif = Mathf.Abs(_setSpeed - _actualSpeed);
		// Speed eases toward its target by 3·dt·difference each frame and snaps once within 1.
		// Going from 24 to 36 at dt 0.02, the first step is 0.72.
		_actualSpeed = (dif > 1f) ? Mathf.MoveTowards(_actualSpeed, _setSpeed, 3f * Time.deltaTime * dif) : _setSpeed;
		
		GameObject obj;
		GameObject removeObj = null;
		
		for (int i = 0, l = _display.Count; i < l; i++) {
			obj = (_display[i] as DisplayElement).obj;
			
			Vector3 v = obj.transform.position;
			v.y += Time.deltaTime * _actualSpeed;
			
			// Only slot 0 can leave the top. Its replacement shows the row after the last slot:
			// with five slots on rows 0–4, the offset becomes 1 and the next row is (1+4)=5.
			if (i == 0 && v.y > (Screen.height + (_display[i] as DisplayElement).height) / 2f * _pixelRatio) {
				removeObj = (_display[0] as DisplayElement).obj;
				textLineOffset++;
				int last = _display.Count - 1;
				int nextIndex = (textLineOffset + last) % _textRows.Length;
				_display[0] = _createDisplayElement(_textRows[nextIndex]);
				
				GameObject obj2 = (_display[0] as DisplayElement).obj;
				v = obj2.transform.position;
				v.y = (_display[last] as DisplayElement).obj.transform.position.y;
				// The new row sits below the current last one by that row's height plus
				// verticalSpacing.
				v.y -=(_display[last] as DisplayElement).height + verticalSpacing;
				obj2.transform.position = v;
				
			} else {
				obj.transform.position = v;
			}
		}
		
		if (removeObj != null) {
			Destroy(removeObj);
			// Rotating puts the new element, now in slot 0, at the end, so slot order again
			// matches screen order.
			ShiftListToLeft<DisplayElement>(_display);
		}
		
		bool bTriggered = false;
		
		float fadeThreshold;
		
		if (_iImageState == 0) {
			fadeThreshold = images[_iImage].time;
			
			if (fadeThreshold > 0f && _nTimer > fadeThreshold) {
				_iImageState = 1;
				bTriggered = true;
			}
		} else {
			fadeThreshold = fadeDuration;
			
			// The 1.6 scale makes val reach 1 at about 28% of fadeDuration. Because the full
			// fadeDuration is then subtracted, the next phase starts with a negative timer and
			// holds until it climbs back.
			float val = (_easeOutCubic (_nTimer, 0f, 1.6f, fadeThreshold)).Clamp(0.0f, 1.0f);
			
			if (_iImageState == 1) {
				_setImageAlpha(1f - val);
				
				if (val == 1f) {
					_iImageState = 2;
					bTriggered = true;
					
					_setNextImage();
				}
			} else if (_iImageState == 2) {
				_setImageAlpha (val);
				
				if (val == 1f) {
					_iImageState = 0;
					bTriggered = true;
				}
			}
		}
		
		if (bTriggered) {
			// Subtracting rather than zeroing keeps any overshoot carried into the next phase.
			_nTimer -= fadeThreshold;
		}
		
		_nTimer += Time.deltaTime;
	}
	
	private void _setNextImage() {
		if (++_iImage >= images.Length) {
			_iImage = 0;
		}
		
		_setImage(_iImage);
	}
	
	private void _setImageAlpha(float val) {
		Color col = new Color(1f, 1f, 1f, val);
		// This sets the color on the shared material, so every renderer using it changes.
		_imageQuad.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_Color", col);
	}
	
	private void _instantiateTextPrefabs() {
		// Rows are laid out down from half a screen plus verticalOffset. The count assumes every
		// row is minimumHeight. With half 160, offset 32, minimum 32 and spacing 16, the limit
		// starts at 192, drops 48 per row and stops after 8 rows.
		float half = (Screen.height / 2f) * _pixelRatio;
		float posY = half + verticalOffset;
		
		float outsideLimit = posY;
		
		int arrIndex = 0;
		int nextIndex = 0;
		
		DisplayElement element;
		Vector3 pos;
		
		while (outsideLimit > -half - minimumHeight) {
			nextIndex = (textLineOffset + arrIndex) % _textRows.Length;
			element = _createDisplayElement(_textRows[nextIndex]);
			
			posY -= ((_display.Count < 1) ? 0f : (_display[_display.Count - 1] as DisplayElement).height) + verticalSpacing;
			outsideLimit -= minimumHeight + verticalSpacing;
			
			_display.Add(element);
			pos = element.obj.transform.position;
			pos.y = posY;
			element.obj.transform.position = pos;
			
			arrIndex++;
		}
	}
	
	private DisplayElement _createDisplayElement(string row) {
		int style = 0;
		float height = minimumHeight;
		
		// For "$1Title[120]", the height is 120, the style is 1 and the text is "Title". Only one
		// digit is read as the style.
		if (row.EndsWith ("]")) {
			int index2 = row.LastIndexOf ('[');
			
			height = float.Parse (row.Substring (index2 + 1, row.Length - index2 - 2));
			row = row.Substring(0, row.LastIndexOf ('['));
		}
		
		if (row.StartsWith ("$")) {
			style = int.Parse (row.Substring (1, 1));
			row = row.Substring (2);
		}
		
		GameObject newObject = Instantiate(textStyles[style]) as GameObject;
		TextMesh tm = newObject.GetComponent<TextMesh>();
		
		if (tm != null) {
			tm.text = row;
		}
		return new DisplayElement(newObject, height);
	}
	
	private void _SortImagesByOrder() {
		
		// T.Copy from Array to List:
		List<CreditsImageData> l = new List<CreditsImageData>();
		
		for (int i = 0; i < images.Length; i++) {
			l.Add( images[i] );
		}
		
		// Sort the list
		l.Sort(delegate(CreditsImageData x, CreditsImageData y) {
			if (x.order < y.order) return -1;
			else if (x.order > y.order) return 1;
			else return 0;
		});
		
		// Transfer the sorted list back into the array
		images = l.ToArray();
		// Check for order conflict:
		for (int i = 0; i < (images.Length - 1); i++) {
			// check if there are any conflicts with other images that have the same order number
			if (images[i].order == images[i+1].order) {
				// dang, there's a duplicate order value :(
				Debug.LogError("A duplicate Order index was found in the CreditsReel.images array. Check in the Inspector.");
				// Stops after reporting the first duplicate.
				break;
			}
		}
	}
	
	private void _imageSetup() {
		
		_SortImagesByOrder();
		
		// Needs a scene object named "ImageQuad" and at least one image.
		_imageQuad = GameObject.Find("ImageQuad");
		
		_iImage = 0;
		_setImage(_iImage);
		_setImageAlpha(0f);
		
		// Starting in state 2 with alpha 0 makes the first image fade in.
		_iImageState = 2;
	}
	
	private void _setImage(int textureIndex) {
		CreditsImageData data = images[textureIndex];
		
		_imageQuad.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = data.texture;
		Vector3 scl;
		
		Vector3 pos = _imageQuad.transform.position;
		pos.x = data.x;
		pos.y = data.y;
		_imageQuad.transform.position = pos;
		
		if (data.w > 0f && data.h > 0f) {
			scl = _imageQuad.transform.localScale;
			scl.x = data.w;
			scl.z = data.h;
			_imageQuad.transform.localScale = scl;
		}
	}
	
	private float _easeInCubic(float t, float b, float c, float d) {
		return c * (t/=d) * t * t + b;
	}
	
	private float _easeOutCubic(float t, float b, float c, float d) {
		// Ease-out cubic: c·((t/d − 1)³ + 1) + b.
		return c * ((t = t / d - 1f) * t * t + 1f) + b;
	}
	
	/// <summary>
	/// Moves the first element to the end.
	/// </summary>
	private static void ShiftListToLeft<T>(List<T> list) {
		T tmp = list[0];
		list.RemoveAt (0);
		list.Add (tmp);
	}
	
	private static void ShiftListToRight<T>(List<T> list) {
		T tmp = list[list.Count - 1];
		list.RemoveAt (list.Count - 1);
		list.Insert (0, tmp);
	}
}
