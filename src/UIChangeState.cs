/*
 * Turns touch input into stance changes for a ServerActor through a three-way virtual stick, where
 * a tap on a zone or a drag of the clamped stick picks left, up or right. OnSelect maps a local
 * position to a zone, and ChangeIdle sends that zone as a stance, skipping repeats unless a new
 * press or Release has set force_change_.
 */
using UnityEngine;

public class UIChangeState : MonoBehaviour {
	/// <summary>
	/// Points at the most recently enabled instance; OnDisable clears it only if no other instance
	/// has replaced it since.
	/// </summary>
	public static UIChangeState current = null;

	[SerializeField]
	private Transform root_ = null;
	[SerializeField]
	private Transform stick_ = null;
	[SerializeField]
	private UISprite sprite_ignore_area_ = null;
	[SerializeField]
	private UIButtonChangeState[] buttons_ = null;

	private UIButtonChangeState button_current_ = null;
	private Transform ignore_area_ = null;
	private Transform cached_transform_ = null;
	private ServerActor owner_ = null;

	private bool is_clicked_ = false;
	private bool is_pressed_ = false;
	private bool is_active_ = false;
	private bool force_change_ = false;

	[Range(1f, 90f)]
	[SerializeField]
	private int threshold_angle_ = 90;

	private float threshold = 0.2f;
	private int current_index_ = -1;
	/// <summary>
	/// Zone hit when a press began, kept until release so that a tap counts only if it also ends on
	/// the same zone; -1 means none.
	/// </summary>
	private int select_index_ = -1;

	void Awake() {
		this.ignore_area_ = this.sprite_ignore_area_.transform;
		this.cached_transform_ = this.transform;
		for (int array_index = 0; array_index < this.buttons_.Length; array_index++) {
			this.buttons_[array_index].Initialize();
		}
	}

	void OnEnable() {
		current = this;
		this.Release();
	}

	void OnDisable() {
		if (current == this) {
			current = null;
		}
	}

	void Start() {
		this.ChangeIdle(1);
	}

	public void Setup(ServerActor actor_) {
		this.owner_ = actor_;
	}

	public void SetActive(bool active_) {
		this.is_active_ = active_;
	}

	public void OnPress(bool pressed) {
		var world_position = UISystem.instance.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		if (pressed) {
			this.force_change_ = true;
			// Inside root_'s bounds, a press on a zone becomes a tap and a press on the centre or
			// a gap starts a stick drag; outside the bounds the whole stick jumps under the finger
			// and dragging starts there.
			if (IsBoundsCollision(world_position) == true) {
				this.select_index_ = OnSelect(this.cached_transform_.InverseTransformPoint(world_position));
				if (this.select_index_ < 0) {
					this.UpdatePosition();
					this.is_pressed_ = true;
				}
				else {
					this.is_clicked_ = true;
				}
			}
			else {
				this.root_.position = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
				this.is_pressed_ = true;
			}
		}
		else {
			if (this.is_clicked_ == true) {
				if (IsBoundsCollision(world_position) == true) {
					var index = OnSelect(this.cached_transform_.InverseTransformPoint(world_position));
					if (index == this.select_index_) {
						this.ChangeIdle(this.select_index_);
					}
				}
				this.is_clicked_ = false;
				this.select_index_ = -1;
			}
			this.Release();
		}
	}

	public void OnDrag(Vector2 delta) {
		if (this.is_pressed_ == true) {
			this.UpdatePosition();
			if (this.is_clicked_ == false) {
				var index = OnSelect(this.stick_.localPosition);
				if (index >= 0) {
					this.ChangeIdle(index);
				}
			}
		}
	}

	bool IsBoundsCollision(Vector3 press_position_) {
		var relative_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.root_,false);
		return relative_bounds.Contains(this.cached_transform_.InverseTransformPoint(press_position_));
	}

	void UpdatePosition() {
		this.stick_.position = UISystem.instance.mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		var dir = this.stick_.position-this.root_.position;
		var magnitude = dir.magnitude;
		// The stick is kept within threshold world units of root_, so a touch 0.5 units away is
		// pulled back to 0.2 units along the same direction.
		if (magnitude > 0.01f && magnitude > this.threshold) {
			this.stick_.position = this.root_.position+(dir.normalized*this.threshold);
		}
	}

	/// <summary>
	/// Returns 0 for left, 1 for up, 2 for right, or -1 when inactive, inside half the ignore
	/// sprite's width, or outside every cone; with threshold_angle_ 90 each cone spans 45 degrees
	/// either side, so (-30, 10) is about 18 degrees from left and gives 0, and an exact up-right
	/// diagonal gives 1 because up is tested first.
	/// </summary>
	int OnSelect(Vector3 local_position_) {
		if (this.is_active_ == false) {
			return -1;
		}
		var local_position = local_position_;
		if (local_position.magnitude > this.sprite_ignore_area_.width*.5f) {
			var default_axis = new Vector3[3]{
				-Vector3.right,
				Vector3.up,
				Vector3.right
			};
			local_position.Normalize();
			for (var axis_index = 0; axis_index < default_axis.Length; axis_index++) {
				if (Vector3.Angle(local_position,default_axis[axis_index]) <= this.threshold_angle_*.5f) {
					return axis_index;
				}
			}
		}
		return -1;
	}

	public void Release() {
		this.root_.localPosition = Vector3.zero;
		this.stick_.localPosition = Vector3.zero;
		this.ignore_area_.localPosition = Vector3.zero;
		this.force_change_ = true;
		this.is_pressed_ = false;
	}

	/// <summary>
	/// number is 1-based, and values outside 1..buttons_.Length are ignored.
	/// </summary>
	public void Highlight(int number,float time) {
		var index = number-1;
		if (0 <= index && index < this.buttons_.Length) {
			this.buttons_[index].Highlight(time);
		}
	}

	public void FocusOn(int number) {
		var index = number-1;
		if (0 <= index && index < this.buttons_.Length) {
			this.buttons_[index].FocusOn();
		}
	}

	public void FocusOff(int number) {
		var index = number-1;
		if (0 <= index && index < this.buttons_.Length) {
			this.buttons_[index].FocusOff();
		}
	}

	public void StateIdle() {
		ChangeIdle(1);
	}

	public void StateIdleLeft() {
		ChangeIdle(0);
	}

	public void StateIdleRight() {
		ChangeIdle(2);
	}

	/// <summary>
	/// Stances count from 1, so left, up and right become 1, 2 and 3; clearing force_change_ lets
	/// later drag frames skip a stance that is already set.
	/// </summary>
	void ChangeIdle(int index) {
		if (owner_ != null && index > -1) {
			if (force_change_ == true || owner_.GetNumber("stance") !=  index + 1) {
				force_change_ = false;
				owner_.ChangeStance(index + 1);
			}
		}
	}

	public void ChangeUI(int index) {
		this.current_index_ = index;
		if (this.button_current_ != null) {
			this.button_current_.SetActive(false);
			this.button_current_ = null;
		}
		this.button_current_ = this.buttons_[this.current_index_];
		this.button_current_.SetActive(true);
	}
}
