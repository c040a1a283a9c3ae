/*
 * Pans and zooms the main camera from mouse or touch input every frame while active is set, and
 * treats a release with no pan (and, for touch, no pinch) as a tap. A tap calls
 * shotAudio.TouchSound and sends "Show" to the object under the pointer. Touch input takes
 * priority over the mouse. A pan can start only when the press begins over a collider. The
 * cameraMoved and cameraZoomed flags remember what the press did until ResetAction clears them on
 * release. The pan range grows as the field of view drops below its starting value, so at full
 * zoom-out the camera cannot move.
 */
using UnityEngine;

public class CamController : MonoBehaviour
{
	public ShotAudio shotAudio;

	private class RectEdges
	{
		public Vector2 top;

		public Vector2 bottom;

		public Vector2 left;

		public Vector2 right;
	}

	public bool active = true;

	public float zoomSence = 10f;

	public float swipeSence = 1f;

	public float minField = 10f;

	/// <summary>
	/// Starting field of view: the widest zoom allowed and the reference for pan range and pan
	/// speed.
	/// </summary>
	private float maxField;

	private Rect space;

	private bool allowMoveCam;

	private bool allowZoom;

	private RectEdges edges = new RectEdges();

	private GameObject castedObject;

	/// <summary>
	/// Last pointer position during a drag; Vector2.zero means no earlier sample, so the first
	/// frame of a drag does not move the camera.
	/// </summary>
	private Vector2 prevScreenPoint;

	/// <summary>
	/// Finger distance from the previous pinch frame, used to turn distance changes into zoom
	/// steps.
	/// </summary>
	private float touchDistCache;

	private Vector3 camDefaultPos;

	/// <summary>
	/// Set once the current press has panned, so its release is not taken as a tap.
	/// </summary>
	private bool cameraMoved;

	private bool cameraZoomed;

	private Vector3 prevMove;

	private void Awake()
	{
		maxField = Camera.main.fieldOfView;
		camDefaultPos = Camera.main.transform.position;
		edges.top = new Vector2(Camera.main.pixelWidth / 2f, Camera.main.pixelHeight);
		edges.right = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight / 2f);
		edges.bottom = new Vector2(Camera.main.pixelWidth / 2f, 0f);
		edges.left = new Vector2(0f, Camera.main.pixelHeight / 2f);
	}

	private void Update()
	{
		if (active)
		{
			Cast();
		}
	}

	private GameObject GetCastedObject(Vector2 pos)
	{
		RaycastHit hitInfo;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		// While the EventSystem has a selected object, this returns null, so no scene object is
		// hit.
		if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
		{
			return hitInfo.collider.gameObject;
		}
		return null;
	}

	private void Cast()
	{
		if (Input.touchSupported && Input.touchCount > 0)
		{
			CastTouch();
		}
		else if (Input.mousePresent)
		{
			CastMouse();
		}
	}

	private void SendOnClick(GameObject target)
	{
		target.SendMessage("Show", null, SendMessageOptions.DontRequireReceiver);
	}

	private void CastMouse()
	{
		// Only a press that starts over a collider enables panning for that press.
		if (Input.GetMouseButtonDown(0) && GetCastedObject(Input.mousePosition) != null)
		{
			allowMoveCam = true;
		}
		// The sound plays on any release without a pan, even when the ray hits nothing.
		if (Input.GetMouseButtonUp(0))
		{
			if (!cameraMoved)
			{
				shotAudio.TouchSound();
				castedObject = GetCastedObject(Input.mousePosition);
				if (castedObject != null)
				{
					SendOnClick(castedObject);
				}
			}
			ResetAction();
		}
		if (Input.GetMouseButton(0))
		{
			if (prevScreenPoint != Vector2.zero && Vector2.Distance(prevScreenPoint, Input.mousePosition) > 0f)
			{
				// Mouse deltas are doubled. For example, a move from (100,200) to (90,200) gives
				// (10,0), which is passed on as (20,0).
				CameraMove(new Vector3(prevScreenPoint.x - Input.mousePosition.x, prevScreenPoint.y - Input.mousePosition.y) * 2f);
			}
			prevScreenPoint = Input.mousePosition;
		}
		else
		{
			prevScreenPoint = Vector2.zero;
		}
		if (Input.GetAxis("Mouse ScrollWheel") != 0f)
		{
			// A positive scroll value widens the field and zooms out; the extra factor of 5
			// applies only to the wheel.
			CameraZoom(Input.GetAxis("Mouse ScrollWheel") * 5f);
		}
	}

	private void CastTouch()
	{
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				castedObject = GetCastedObject(Input.touches[0].position);
				if (castedObject != null)
				{
					allowMoveCam = true;
				}
				// A touch that begins on its own is no longer part of an earlier zoom.
				cameraZoomed = false;
			}
			if (Input.touches[0].phase == TouchPhase.Ended)
			{
				// The last finger up after a pinch is no tap either.
				if (!cameraMoved && !cameraZoomed)
				{
					shotAudio.TouchSound();
					castedObject = GetCastedObject(Input.touches[0].position);
					if (castedObject != null)
					{
						SendOnClick(castedObject);
					}
				}
				ResetAction();
			}
			if (Input.touches[0].phase == TouchPhase.Moved)
			{
				if (prevScreenPoint != Vector2.zero && Vector2.Distance(prevScreenPoint, Input.touches[0].position) > 0f)
				{
					CameraMove(new Vector3(prevScreenPoint.x - Input.touches[0].position.x, prevScreenPoint.y - Input.touches[0].position.y));
				}
				prevScreenPoint = Input.touches[0].position;
			}
			else
			{
				prevScreenPoint = Vector2.zero;
			}
		}
		// The first moving frame of a pinch only records the finger distance, so the zoom never
		// jumps by the full distance.
		if (Input.touchCount == 2 && (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved))
		{
			if (!allowZoom)
			{
				touchDistCache = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				allowZoom = true;
			}
			else
			{
				float touchDist = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				// Fingers moving from 300 to 320 pixels apart give -20, which narrows the field
				// and zooms in.
				CameraZoom(touchDistCache - touchDist);
				touchDistCache = touchDist;
			}
		}
		// Any finger count other than two ends the pinch, so the next pinch records a fresh
		// distance.
		if (Input.touchCount != 2)
		{
			allowZoom = false;
		}
	}

	private void CameraMove(Vector3 pos)
	{
		if (allowMoveCam)
		{
			// The step is scaled by fixedDeltaTime, swipeSence and the current field over
			// maxField, so pans are slower when zoomed in. For example, (20,0) at 0.02, 1, 30/60
			// gives (0.2,0).
			Vector3 vector = pos * Time.fixedDeltaTime * swipeSence * Camera.main.fieldOfView / maxField;
			// The allowed offset from the default x is half the zoom-in amount. With maxField 60
			// and field 30 it is 15; at field 60 it is 0.
			if (Mathf.Abs(Camera.main.gameObject.transform.position.x - camDefaultPos.x + vector.x) >= (maxField - Camera.main.fieldOfView) / 2f)
			{
				vector.x = 0f;
			}
			// Vertical drag is checked against the world z offset, with the limit divided by
			// aspect; each axis is zeroed on its own so the other can still move.
			if (Mathf.Abs(Camera.main.gameObject.transform.position.z - camDefaultPos.z + vector.y) >= (maxField - Camera.main.fieldOfView) / 2f / Camera.main.aspect)
			{
				vector.y = 0f;
			}
			Camera.main.transform.Translate(vector);
			cameraMoved = true;
			prevMove = vector;
		}
	}

	private void CameraZoom(float delta)
	{
		// With scroll 0.1, giving delta 0.5, and fixedDeltaTime 0.02 with zoomSence 10, the field
		// changes by 0.1 before being clamped to minField..maxField.
		float newField = Camera.main.fieldOfView + delta * Time.fixedDeltaTime * zoomSence;
		if (newField > maxField)
		{
			newField = maxField;
		}
		if (newField < minField)
		{
			newField = minField;
		}
		// On zoom-out, a camera at or past the pan range for the new field snaps back to its
		// default position.
		if (delta > 0f && (Mathf.Abs(Camera.main.gameObject.transform.position.x - camDefaultPos.x) >= (maxField - newField) / 2f || Mathf.Abs(Camera.main.gameObject.transform.position.z - camDefaultPos.z) >= (maxField - newField) / 2f / Camera.main.aspect))
		{
			Camera.main.transform.position = camDefaultPos;
		}
		Camera.main.fieldOfView = newField;
		cameraZoomed = true;
	}

	private void ResetAction()
	{
		allowMoveCam = false;
		cameraMoved = false;
		cameraZoomed = false;
		prevMove = Vector3.zero;
	}
}
