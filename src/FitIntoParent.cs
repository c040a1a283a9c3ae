/*
 * Keeps a UI RectTransform inside its parent's rect every Update. In Move mode it shifts the
 * anchored position back by however far its half-size overhangs the parent's half-size on each
 * axis. In Mirror mode it flips the rect and its children 180 degrees about Y or X when the rect,
 * pivoted on one side, reaches past the parent's edge on the other side. It flips back once the
 * rect no longer does so. References are cached in OnEnable.
 */
using UnityEngine;

public class FitIntoParent : MonoBehaviour {
// class values
	private bool fixedUpdate;									//Apply in "FixedUpdate"
	private bool update = true;									//Apply in "Update"
	private RectTransform _rect;								//This gameObject's RectTransform component
	private RectTransform _parentRect;							//Parent RectTransform component
	/// <summary>
	/// Filled in OnEnable, so children added after enabling are not rotated by Mirror.
	/// </summary>
	private RectTransform[] _childrenRect;						//Children's RectTransform components
	public FitMode fitMode;										//1)"Move" - Change position only. 2)"Mirror" - Rotate target by local axis X and Y;
	/// <summary>
	/// Record whether a 180-degree flip is in effect, so Mirror applies it once and undoes it once.
	/// </summary>
	private bool _xAxisRotated = false;							//Is target object rotated
	private bool _yAxisRotated = false;							//Is target object rotated
	private Vector2 _newPos;
	private Vector3 _rotation;
	private Vector3 _cacheRotation;
	public enum FitMode { Move, Mirror }


//	Initialize
	void OnEnable () {
		// Needs a parent with a RectTransform; the references are gathered again on every enable.
		_rect = gameObject.GetComponent<RectTransform>();
		_parentRect = transform.parent.gameObject.GetComponent<RectTransform>();

		_childrenRect = new RectTransform[_rect.childCount];
		for (int i=0; i<_rect.childCount; i++) {
			_childrenRect[i] = _rect.GetChild(i).GetComponent<RectTransform>();
		}
	}
	
	
	void Update () {
		if (update) Do();
	}
	void FixedUpdate () {
		if (fixedUpdate) Do();
	}
	public void Do () {
		switch ( fitMode ) {
		case FitMode.Move: Move(); break;
		case FitMode.Mirror: Mirror(); break;
		default: Debug.LogError("!!! Some unknown case...");break;
		}
	}

	/// <summary>
	/// Treats anchoredPosition as an offset from the parent's centre. E.g. parent width 400 and
	/// child width 100 at x = 180 give 180 + 50 - 200 = 30 of overhang. The child moves to x = 150,
	/// putting its right edge on 200.
	/// </summary>
	private void Move () {
		_newPos = _rect.anchoredPosition;

		// A coordinate of exactly 0 matches neither branch and is left as it is.
		if ( _rect.anchoredPosition.x < 0 ) {
			if ( Mathf.Abs(_rect.anchoredPosition.x) + _rect.rect.width/2 > _parentRect.rect.width/2 ) {
				_newPos.x += ( Mathf.Abs(_rect.anchoredPosition.x) + _rect.rect.width/2 - _parentRect.rect.width/2);
			}
		}
		if ( _rect.anchoredPosition.x > 0 ) {
			if ( Mathf.Abs(_rect.anchoredPosition.x) + _rect.rect.width/2 > _parentRect.rect.width/2 ) {
				_newPos.x -= ( Mathf.Abs(_rect.anchoredPosition.x) + _rect.rect.width/2 - _parentRect.rect.width/2);
			}
		}

		if ( _rect.anchoredPosition.y < 0 ) {
			if ( Mathf.Abs(_rect.anchoredPosition.y) + _rect.rect.height/2 > _parentRect.rect.height/2 ) {
				_newPos.y += ( Mathf.Abs(_rect.anchoredPosition.y) + _rect.rect.height/2 - _parentRect.rect.height/2);
			}
		}
		if ( _rect.anchoredPosition.y > 0 ) {
			if ( Mathf.Abs(_rect.anchoredPosition.y) + _rect.rect.height/2 > _parentRect.rect.height/2 ) {
				_newPos.y -= ( Mathf.Abs(_rect.anchoredPosition.y) + _rect.rect.height/2 - _parentRect.rect.height/2);
			}
		}

		_rect.anchoredPosition = _newPos;
	}

	/// <summary>
	/// _rotation holds only this frame's change: 180 when a flip starts, -180 when it ends and zero
	/// otherwise. Unlike Move, the overhang test uses the full width or height. E.g. pivot.x 1,
	/// parent width 400, width 100 and x = -160 give 160 + 100 = 260 &gt; 200, so the rect flips
	/// about Y.
	/// </summary>
	private void Mirror () {

		_rotation = Vector3.zero;

		if ( _rect.pivot.x > 0.5f ) {
			if ( _rect.anchoredPosition.x < 0 && Mathf.Abs(_rect.anchoredPosition.x) + _rect.rect.width > _parentRect.rect.width/2 ) {
				if (!_xAxisRotated) {
					_rotation.y += 180;
					_xAxisRotated = true;
				}
			} else {
				if (_xAxisRotated) {
					_rotation.y -= 180;
					_xAxisRotated = false;
				}
			}
		}
		if ( _rect.pivot.x < 0.5f ) {
			if ( _rect.anchoredPosition.x > 0 && Mathf.Abs(_rect.anchoredPosition.x) + _rect.rect.width > _parentRect.rect.width/2 ) {
				if (!_xAxisRotated) {
					_rotation.y += 180;
					_xAxisRotated = true;
				}
			} else {
				if (_xAxisRotated) {
					_rotation.y -= 180;
					_xAxisRotated = false;
				}
			}
		}
		if ( _rect.pivot.y < 0.5f ) {
			if ( _rect.anchoredPosition.y > 0 && Mathf.Abs(_rect.anchoredPosition.y) + _rect.rect.height > _parentRect.rect.height/2 ) {
				if (!_yAxisRotated) {
					_rotation.x += 180;
					_yAxisRotated = true;
				}
			} else {
				if (_yAxisRotated) {
					_rotation.x -= 180;
					_yAxisRotated = false;
				}
			}
		}
		if ( _rect.pivot.y > 0.5f ) {
			if ( _rect.anchoredPosition.y < 0 && Mathf.Abs(_rect.anchoredPosition.y) + _rect.rect.height > _parentRect.rect.height/2 ) {
				if (!_yAxisRotated) {
					_rotation.x += 180;
					_yAxisRotated = true;
				}
			} else {
				if (_yAxisRotated) {
					_rotation.x -= 180;
					_yAxisRotated = false;
				}
			}
		}
	
		_rect.Rotate(_rotation);
		foreach (RectTransform _children in _childrenRect) _children.Rotate(_rotation);
	
		_cacheRotation = _rotation;
	}

}
