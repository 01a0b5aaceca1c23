/*
 * Wraps Google Play Games behind Unity's Social API for sign-in, sign-out, achievements,
 * leaderboards and looking up the player's account ID. Init must run first: it builds the platform
 * instance if none exists, starts authentication and activates Play Games as Social.Active, which
 * the achievement and leaderboard UI calls go through. Every reporting and display method checks
 * isLogin first and does nothing while the local user is not authenticated. TryGetUserID runs a
 * coroutine that polls for an access token, sends it to a token-info endpoint and passes the
 * resulting ID, or an empty string, to its callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/*
 * 소셜 플랫폼(구글, 게임센터 등)관련 매니저 클래스
 */
public class SocialManager : Util.MonoSingleton<SocialManager>
{
    public bool isLogin
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    public void TryGetUserID(Action<string> on_result)
    {
        StartCoroutine(DoGetUserID(on_result));
    }

    public void Init(Action<bool> on_result)
    {
        PlayGamesPlatform.DebugLogEnabled = false;

        if(PlayGamesPlatform.Instance == null)
        {
            // The invitation and match delegates do nothing, so incoming invitations and matches
            // are ignored.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .WithInvitationDelegate((invitation, shouldAutoAccept) => {
                    return;
                })
                .WithMatchDelegate((match, shouldAutoLaunch) => {
                    return;
                })
                .RequireGooglePlus()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
        }

        // Authentication is started before Activate, and on_result receives whether sign-in
        // succeeded.
        PlayGamesPlatform.Instance.Authenticate(on_result, true);

        PlayGamesPlatform.Activate();
    }

    public void UnInit()
    {
    }

    public void Login(Action<bool> on_result)
    {
        // When the user is already authenticated nothing runs, so on_result is not called in that
        // case.
        if(isLogin == false)
        {
            Social.localUser.Authenticate(on_result);
        }
    }

    public void Logout(Action<bool> on_result)
    {
        // on_result reports false when there was no session to end, and true after SignOut.
        if(isLogin == false)
        {
            if(on_result != null)
            {
                on_result.Invoke(false);
            }
        }
        else
        {
            PlayGamesPlatform.Instance.SignOut();

            if(on_result != null)
            {
                on_result.Invoke(true);
            }
        }
    }

    public void ShowAchievementsUI()
    {
        if(isLogin == false)
            return;

        Social.Active.ShowAchievementsUI();
    }

    public bool IsCompleteAchievement(string achievement_id)
    {
        // Returns true when the ID is empty, the user is not signed in or the achievement is not
        // found, so callers treat unknown achievements as already complete; only a found
        // achievement reports its own unlock state.
        if(string.Empty != achievement_id && isLogin == true)
        {
            Achievement achievement = PlayGamesPlatform.Instance.GetAchievement(achievement_id);

            if(achievement != null)
            {
                return achievement.IsUnlocked;
            }
            else
            {
                return true;
            }
        }
        
        return true;
    }

    public void ReportAchievement(string achievement_id)
    {
        if(isLogin == false)
            return;

        // A progress of 100.0 marks the achievement fully unlocked; the callback ignores whether
        // the report succeeded.
        PlayGamesPlatform.Instance.ReportProgress(achievement_id, 100.0, (bool success) => {
            return;
        });
    }

    public void ShowLeaderBoard()
    {
        if(isLogin == false)
            return;

        Social.Active.ShowLeaderboardUI();
    }

    public void ReportScore(string board, long score)
    {
        if(isLogin == false)
            return;

        PlayGamesPlatform.Instance.ReportScore(score, board, (bool success) => {
            return;
        });
    }

    IEnumerator DoGetUserID(Action<string> on_result)
    {
        string token_id = string.Empty;

        float time = 1f;
        float timer_ = 0f;
        do
        {
            yield return new WaitForSeconds(0.1f);

            // Each pass waits 0.1 s, so the loop gives up after about one second.
            timer_ += 0.1f;

            token_id = PlayGamesPlatform.Instance.GetAccessToken();

            if(timer_ >= time)
                break;

        } while (token_id == null || token_id.Length <= 0);

        // Stays empty when no token arrived in time or the request fails, and that empty string is
        // what the callback then receives.
        string user_id = string.Empty;

        if (token_id == null || token_id.Length <= 0)
        {
            
        }
        else
        {
            var www = new WWW(string.Format("{0}?access_token={1}", Environment.GetEnvironmentVariable("GAME_TOKENINFO_URL") ?? "https://www.googleapis.com/oauth2/v3/tokeninfo", token_id));
            yield return www;
            
            if(www.error == null)
            {
                LitJson.JsonData jroot = LitJson.JsonMapper.ToObject(www.text);

                if(jroot != null)
                {
                    // The "sub" field of the token-info response is used as the user ID.
                    user_id = (string)jroot["sub"];
                }
            }
        }

        if(on_result != null)
        {
            on_result.Invoke(user_id);
        }
    }

    public override void ResetInfo()
    {
        UnInit();
    }
}
