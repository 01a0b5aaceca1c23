/*
 * Animates an experience bar through the levels gained from a reward, one level segment per call,
 * then reports whether a level-up happened, first showing a level-up panel and a stat comparison
 * if one did. Setup rewinds the experience to before the reward; OnStarted plays the first segment
 * from the current fill, and each OnFinished plays the next segment from empty until the remainder
 * goes negative and a final call reports the result.
 */
using UnityEngine;

public class UIExpSlider : MonoBehaviour
{
	[SerializeField]
	private UILabel label_level_ = null;
	[SerializeField]
	private UILabel label_exp_ = null;
	[SerializeField]
	private TweenExtensionSlider tween_ = null;
	[SerializeField]
	private GameObject root_stats_ = null;
	[SerializeField]
	private UILabel current_weapon_stat_ = null;
	[SerializeField]
	private UILabel next_weapon_stat_ = null;
	[SerializeField]
	private UILabel current_armor_stat_ = null;
	[SerializeField]
	private UILabel next_armor_stat_ = null;

	private int start_exp_ = 0;
	private int current_exp_ = 0;
	private int remain_reward_exp_ = 0;
	private UIStatsText weapon_stats_text_ = new UIStatsText();
	private UIStatsText armor_stats_text_ = new UIStatsText();
	private Callback<bool> onFinished = null;

	public void Setup(int reward_exp, Callback<bool> onFinished = null) {
		this.onFinished = onFinished;
		this.start_exp_ = GameInfo.exp - reward_exp;
		this.current_exp_ = this.start_exp_;
		this.remain_reward_exp_ = reward_exp;
		this.tween_.gameObject.SetActive(false);
		this.root_stats_.SetActive(false);
		this.label_level_.text = GameData.instance.CalculateLevel(this.current_exp_).ToString();
		this.label_exp_.text = reward_exp.ToString();
	}
	public void OnStarted() {
		this.UpdateLevel(true);
	}
	public void OnFinished() {
		this.UpdateLevel(false);
	}
	void UpdateLevel(bool start) {
		this.tween_.gameObject.SetActive(true);
		// A negative remainder means the previous segment ended inside a level, so this call only
		// reports the result.
		if (this.remain_reward_exp_ >= 0) {
			var level = GameData.instance.CalculateLevel(this.current_exp_);
			var min = (float)GameData.instance.GetExp(level);
			var max = (float)GameData.instance.GetExp(level + 1);
			var range = max - min;
			var delta = this.current_exp_ - min;
			this.tween_.from = start ? delta / range : 0f;
			this.tween_.to = Mathf.Clamp01((delta + this.remain_reward_exp_) / range);
			this.tween_.SetDuration(Mathf.Clamp01(this.tween_.to - this.tween_.from));
			this.tween_.ResetToBeginning();
			this.tween_.enabled = true;
			this.label_level_.text = level.ToString();
			// With level bounds 200 and 300, a current value of 250 and 80 left, the bar goes from
			// 0.5 to 1 with duration 0.5, over is 30, current becomes 300, and 30 remains for the
			// next level; with 40 left, over would be -10 and the next call would report.
			var over = delta + this.remain_reward_exp_ - range;
			this.current_exp_ += this.remain_reward_exp_ - (int)over;
			this.remain_reward_exp_ = (int)over;
		}
		else {
			var prev_level = GameData.instance.CalculateLevel(this.start_exp_);
			if (GameInfo.level > prev_level) {
				var ui = UISystem.instance.ShowPanel<UIPanelLevelUp>("Panel Level Up", false);
				if (ui != null) {
					ui.Setup(prev_level, GameInfo.level, () => {
						this.root_stats_.SetActive(true);
						this.weapon_stats_text_.SetupLevelUp(true, prev_level, GameInfo.level);
						this.armor_stats_text_.SetupLevelUp(false, prev_level, GameInfo.level);
						this.current_weapon_stat_.text = this.weapon_stats_text_.GetStatsCurrent();
						this.next_weapon_stat_.text = this.weapon_stats_text_.GetStatsNext();
						this.current_armor_stat_.text = this.armor_stats_text_.GetStatsCurrent();
						this.next_armor_stat_.text = this.armor_stats_text_.GetStatsNext();
						if (this.onFinished != null) {
							this.onFinished(true);
						}
					});
				}
			}
			else {
				if (this.onFinished != null) {
					this.onFinished(false);
				}
			}
		}
	}
}
