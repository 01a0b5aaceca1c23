/*
 * Runs the account section of the settings page. It shows whether the player is signed in to
 * Google Plus or playing as a guest, and it signs in and out. It also opens the coupon panel, the
 * store page, a report mail and the policy pages. Sign-in is a three-step sequence in googleLogin,
 * built in Start: social login, fetch the Google Plus ID, then link that ID on the server. Each
 * step ends by calling NextProcess or FailProcess, and the callback given to Start then refreshes
 * the labels or logs out again.
 */
using UnityEngine;
using System.Text;
using Network.Packets;

public class UIPageSettingsInformation : MonoBehaviour
{
    public UILabel labelButtonGoogle;

	public UILabel labelUserId;
    private static Callback ads;

    private SequenceProcessor googleLogin = new SequenceProcessor();

	/// <summary>
	/// The player counts as signed in only when SocialManager reports a login and a Google Plus ID
	/// is stored, so a login with no ID still shows the guest state.
	/// </summary>
	private bool socialLogin { get { return Util.MonoSingleton<SocialManager>.Instance.isLogin && !string.IsNullOrEmpty(GameInfo.googlePlusID); } }
	
    private void OnEnable()
    {
        // Labels are refreshed each time the page is enabled.
        UpdateInfo();
    }

    void Start()
    {
        // Order matters: TryGetUserID needs an active social login, and LinkGooglePlusID sends the
        // ID that TryGetUserID stores in GameInfo.googlePlusID.
        googleLogin.Add(SocialLogin);
        googleLogin.Add(TryGetUserID);
        googleLogin.Add(LinkGooglePlusID);
    }

    private void UpdateInfo()
    {
		if(socialLogin)
		{
			// The same label shows either the Google Plus ID or the guest ID, and the button text
			// switches between logout and login to match what OnButtonGoogle will do.
			labelUserId.text = Localization.Format("setting_userid_google", GameInfo.googlePlusID);
			labelButtonGoogle.text = Localization.Get("logout_google_plus");
		}
		else
		{
			labelUserId.text = Localization.Format("setting_userid_guest", GameInfo.guestID);
			labelButtonGoogle.text = Localization.Get("login_google_plus");
		}
    }

    public void OnRegistrationCoupon()
    {
        UISystem.instance.ShowPanel("Panel CouponRegistration", false);
    }

    public void OnRecommand()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
    }

    public void OnReport()
    {
        StringBuilder infoSb = new StringBuilder();

        infoSb.AppendLine("----------------------------");
        infoSb.AppendFormat("User Nickname : {0}", GameInfo.userName);
        infoSb.AppendLine();
		// The report names the Google Plus ID when signed in and the guest ID otherwise, followed
		// by device and version details.
		if(socialLogin)
		{
			infoSb.AppendFormat("GooglePlusID : {0}", GameInfo.googlePlusID);
		}
		else
		{
			infoSb.AppendFormat("GuestID : {0}", GameInfo.guestID);
		}
        infoSb.AppendLine();
        infoSb.AppendFormat("Device Model : {0}", SystemInfo.deviceModel);
        infoSb.AppendLine();
        infoSb.AppendFormat("Device OS : {0}", SystemInfo.operatingSystem);
        infoSb.AppendLine();
        infoSb.AppendFormat("Device Type : {0}", SystemInfo.deviceType);
        infoSb.AppendLine();
        infoSb.AppendFormat("Processor : {0}", SystemInfo.processorType);
        infoSb.AppendLine();
        infoSb.AppendFormat("System Memory : {0}", SystemInfo.systemMemorySize);
        infoSb.AppendLine();
        infoSb.AppendFormat("GraphicDevice : {0}", SystemInfo.graphicsDeviceName);
        infoSb.AppendLine();
        infoSb.AppendFormat("Game Version : {0}", Application.version);
        infoSb.AppendLine();
        infoSb.AppendLine("----------------------------");
        infoSb.AppendLine();
        infoSb.Append(Localization.Get("발견된 버그나 건의사항을 적어 보내 주세요.\n기기 정보 등의 개인 정보는 CS확인을 위해서만 쓰여지며,\n수집/활용하지 않습니다."));

        // The user name fills the subject's placeholder; the body holds the info block followed by
        // the localized note.
        string subject = Localization.Format("버그 / 건의사항 메일 from {0}", GameInfo.userName);
        string body = infoSb.ToString();

        // Subject and body go into the mailto link URL-encoded.
        Application.OpenURL("mailto:support@gamestudio.example?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(body));
    }

    public void OnTermsofUse()
    {
        Application.OpenURL("https://docs.gamestudio.example/wiki/EULA+-+Terms+of+Use");
    }

    public void OnPrivacyPolicy()
    {
        Application.OpenURL("https://docs.gamestudio.example/wiki/EULA+-+Privacy+Policy");
    }

    public void OnButtonGoogle()
    {
		// Works as a toggle: when signed in, it logs out; otherwise it runs the sign-in sequence.
		if(socialLogin)
		{
			SocialLogout();
		}
		else
		{
            googleLogin.Start((bool success) =>
            {
                if (success)
                {
                    UpdateInfo();
                }
                else
                {
                    // Any step that fails ends here, so a partly finished sign-in is logged out
                    // again.
                    SocialLogout();
                }
            });
		}
	}
	
	private void SocialLogout()
	{
		Util.MonoSingleton<SocialManager>.Instance.Logout((bool success) =>
        {
            if (success)
            {
                // The stored ID is cleared only after a successful logout, which turns socialLogin
                // false before the labels refresh.
                GameInfo.googlePlusID = string.Empty;
                UpdateInfo();
            }
        });
	}
	
	private void SocialLogin()
	{
		Util.MonoSingleton<SocialManager>.Instance.Login((bool success) =>
		{
            if(success)
			{
				googleLogin.NextProcess();
			}
			else
			{
                googleLogin.FailProcess();
			}
		});
    }
	
    private void TryGetUserID()
    {
        Util.MonoSingleton<SocialManager>.Instance.TryGetUserID((string googlePlusID) =>
        {
            // An empty ID counts as a failure, so the sequence fails before the link step.
            if (!string.IsNullOrEmpty(googlePlusID))
            {
                GameInfo.googlePlusID = googlePlusID;
                googleLogin.NextProcess();
            }
            else
            {
                googleLogin.FailProcess();
            }
        });
    }

    private void LinkGooglePlusID()
    {
        Util.MonoSingleton<RequestQueue>.Instance.LinkGooglePlusID(GameInfo.googlePlusID, (LinkGooglePlusIDAck ack) =>
        {
            if (ack.errorType == Network.ServerErrorType.None)
            {
                googleLogin.NextProcess();
                // These returns skip the FailProcess call at the end of the handler.
                return;
            }
            else if (ack.errorType == Network.ServerErrorType.FailedDifferentGoogleAccount)
            {
                // For a different Google account, the sequence is neither advanced nor failed
                // here: the first action moves to the "CI" scene and the second logs out.
                Utility.ShowErrorMessageBox(ack.errorType, MessageBoxType.YESNO, () =>
                    {
                        Util.MonoSingleton<SceneLoad>.Instance.MoveScene("CI", "Spawn Default");
                    }, () =>
                    {
                        //로그아웃
                        SocialLogout();
                    }, null);
                return;
            }
            else if (ack.errorType == Network.ServerErrorType.FailedOtherGoogleAccountLinked)
            {
                // For an account already linked elsewhere, an OK box is shown and the sequence
                // then fails like any other error.
                Utility.ShowErrorMessageBox(ack.errorType, MessageBoxType.OK, null, null, null);
            }
            googleLogin.FailProcess();
        });
    }
}
