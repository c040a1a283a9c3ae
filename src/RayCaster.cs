/*
 * Pans and zooms the main camera from mouse or touch input every frame, and on release sends
 * "Switch" to the object under the pointer. That message goes out whether or not the camera
 * panned. Panning is allowed only after a press that starts over a collider. Zoom changes the
 * field of view for perspective cameras and the size for orthographic ones, bounded by the
 * defaults captured in Start.
 */
using UnityEngine;

public class RayCaster : MonoBehaviour
{
	public float swipeSpeed = 1f;

	public float zoomSpeed = 1f;

	/// <summary>
	/// Vector2.zero means no earlier sample, so the first frame of a drag does not move the camera.
	/// </summary>
	private Vector2 prevScreenPoint = Vector2.zero;

	/// <summary>
	/// Finger distance at the last two-finger move frame; it is kept between pinches.
	/// </summary>
	private float prevTwoPointsDistance;

	private bool allowMoveCam;

	private Vector3 cameraDefaultPos;

	private float cameraDefaultSize;

	private float cameraDefaultField;

	private GameObject castedObject;

	private void Start()
	{
		// These defaults are the upper zoom bounds, the base of the pan limit and the position
		// restored on orthographic zoom-out.
		cameraDefaultPos = Camera.main.gameObject.transform.position;
		cameraDefaultSize = Camera.main.orthographicSize;
		cameraDefaultField = Camera.main.fieldOfView;
	}

	private void Update()
	{
		Cast();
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

	private void CastMouse()
	{
		if (Input.GetMouseButtonDown(0))
		{
			castedObject = FindHittedObject(Input.mousePosition);
			if (castedObject != null)
			{
				allowMoveCam = true;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			allowMoveCam = false;
			castedObject = FindHittedObject(Input.mousePosition);
			if (castedObject != null)
			{
				SendOnClick(castedObject);
			}
		}
		if (Input.GetMouseButton(0))
		{
			if (prevScreenPoint != Vector2.zero && Vector2.Distance(prevScreenPoint, Input.mousePosition) > 0f)
			{
				CameraMove(new Vector3(prevScreenPoint.x - Input.mousePosition.x, prevScreenPoint.y - Input.mousePosition.y));
			}
			prevScreenPoint = Input.mousePosition;
		}
		else
		{
			prevScreenPoint = Vector2.zero;
		}
		if (Input.GetAxis("Mouse ScrollWheel") != 0f)
		{
			CameraZoom(Input.GetAxis("Mouse ScrollWheel"));
		}
	}

	private void CastTouch()
	{
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				castedObject = FindHittedObject(Input.mousePosition);
				if (castedObject != null)
				{
					allowMoveCam = true;
				}
			}
			if (Input.touches[0].phase == TouchPhase.Ended)
			{
				allowMoveCam = false;
				castedObject = FindHittedObject(Input.mousePosition);
				if (castedObject != null)
				{
					SendOnClick(castedObject);
				}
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
		// Zoom runs only on frames where both fingers move.
		if (Input.touchCount == 2 && Input.touches[0].phase == TouchPhase.Moved && Input.touches[1].phase == TouchPhase.Moved)
		{
			float twoPointsDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
			Debug.Log($"{prevTwoPointsDistance} - {twoPointsDistance} = {prevTwoPointsDistance - twoPointsDistance}");
			// Fingers moving apart give a negative delta, which narrows the view and zooms in.
			CameraZoom(prevTwoPointsDistance - twoPointsDistance);
			prevTwoPointsDistance = twoPointsDistance;
		}
	}

	private GameObject FindHittedObject(Vector2 pos)
	{
		RaycastHit hitInfo;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hitInfo) && hitInfo.collider != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
		{
			return hitInfo.collider.gameObject;
		}
		return null;
	}

	private void SendOnClick(GameObject target)
	{
		target.SendMessage("Switch", null, SendMessageOptions.DontRequireReceiver);
	}

	private void CameraZoom(float delta)
	{
		bool isOrthoGraphic = Camera.main.isOrthoGraphic;
		if (!isOrthoGraphic)
		{
			Debug.Log(false);
			float fieldOfView = Camera.main.fieldOfView + delta * Time.fixedDeltaTime * zoomSpeed;
			// A step that would leave 10..default is dropped rather than clamped. For example,
			// from 11 a step of -2 gives 9, so the field stays 11.
			if (10f <= fieldOfView && fieldOfView <= cameraDefaultField)
			{
				Camera.main.fieldOfView = fieldOfView;
			}
		}
		else
		{
			Debug.Log(true);
			float orthographicSize = Camera.main.orthographicSize + delta * Time.fixedDeltaTime * zoomSpeed;
			// Orthographic size must stay within 2..default; any accepted zoom-out step also
			// returns the camera to its default position.
			if (2f <= orthographicSize && orthographicSize <= cameraDefaultSize)
			{
				Camera.main.orthographicSize = orthographicSize;
				if (delta > 0f)
				{
					Camera.main.transform.position = cameraDefaultPos;
				}
			}
		}
	}

	private void CameraMove(Vector3 pos)
	{
		if (allowMoveCam)
		{
			// Unlike zoom, the pan step is not scaled by the current zoom level.
			Vector3 vector = pos * Time.fixedDeltaTime * swipeSpeed;
			// The limit is default size + fixedDeltaTime - current size. For example, 5 + 0.02 - 3
			// gives 2.02, and orthographicSize is used whichever projection the camera has.
			if (Mathf.Abs(Camera.main.gameObject.transform.position.x - cameraDefaultPos.x + vector.x) >= cameraDefaultSize + Time.fixedDeltaTime - Camera.main.orthographicSize)
			{
				vector.x = 0f;
			}
			// Vertical drag is checked against the world z offset from the default position.
			if (Mathf.Abs(Camera.main.gameObject.transform.position.z - cameraDefaultPos.z + vector.y) >= cameraDefaultSize + Time.fixedDeltaTime - Camera.main.orthographicSize)
			{
				vector.y = 0f;
			}
			Camera.main.transform.Translate(vector);
		}
	}
}
