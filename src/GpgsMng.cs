/*
 * Signs the player in to Google Play Games through Unity's Social API, then reports achievements
 * and leaderboard scores based on UserMng's total clear count. Start activates the platform and
 * starts sign-in, then calls LoginGPGS. LoginGPGS asks again only when the user is not yet
 * authenticated, and its callback stores the result in bLogin. Each achievement is posted at most
 * once, and PlayerPrefs remembers it under the achievement key.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;

public class GpgsMng : Singleton<GpgsMng>
{
    private void Start()
    {
        InitializeGPGS();
        LoginGPGS();
    }

    public const string LB = "LEADERBOARD_ID";  // Leaderboard id

    // To discriminate achievement
    public string strAchive_ID0 = "ACHIEVEMENT_ID_0";
    public string strAchive_ID1 = "ACHIEVEMENT_ID_1";
    public string strAchive_ID2 = "ACHIEVEMENT_ID_2";
    public string strAchive_ID3 = "ACHIEVEMENT_ID_3";
    public string strAchive_ID4 = "ACHIEVEMENT_ID_4";

    private void Update()
    {
    }

    // To check login state
    public bool bLogin
    {
        get;
        set;
    }

    public void InitializeGPGS()
    {
        // bLogin is reset here; the Authenticate callback below only logs and leaves the flag
        // unchanged.
        bLogin = false;
        //활성화 하기 전에 로그 메시지를 사용할지 여부를 설정합니다.
        PlayGamesPlatform.DebugLogEnabled = true;
        //PlayGamesPlatform 활성화.
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                Debug.Log("Sign in Success");
            }
            else
            {
                Debug.Log("Sign in Fail");
            }
        });
    }

    public void LoginGPGS()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(LoginCallBackGPGS);
        }
    }

    // Callback function
    public void LoginCallBackGPGS(bool result)
    {
        bLogin = result;
    }

    public void LogoutGPGS()
    {
        // The cast holds because Activate made PlayGamesPlatform the active social platform.
        if (Social.localUser.authenticated)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            bLogin = false;
        }
    }

    // Profile image
    public Texture2D GetImageGPGS()
    {
        // Returns null when the user is not signed in.
        if (Social.localUser.authenticated)
        {
            return Social.localUser.image;
        }
        return null;
    }

    // Profile name
    public string GetNameGPGS()
    {
        // Returns null when the user is not signed in.
        if (Social.localUser.authenticated)
        {
            return Social.localUser.userName;
        }
        return null;
    }

    /// <summary>
    /// Only PlayCount is handled, and only the highest tier reached is posted. 650 clears posts
    /// strAchive_ID3 alone, and fewer than 50 posts nothing.
    /// </summary>
    public void ProgressiveAchievement(AchievementType type, int value)
    {
        if (type == AchievementType.PlayCount)
        {
            if (UserMng.Instance.GetAllClearCount() >= 1000)
            {
                postAchievement(strAchive_ID4);
            }
            else if (UserMng.Instance.GetAllClearCount() >= 500)
            {
                postAchievement(strAchive_ID3);
            }
            else if (UserMng.Instance.GetAllClearCount() >= 200)
            {
                postAchievement(strAchive_ID2);
            }
            else if (UserMng.Instance.GetAllClearCount() >= 100)
            {
                postAchievement(strAchive_ID1);
            }
            else if (UserMng.Instance.GetAllClearCount() >= 50)
            {
                postAchievement(strAchive_ID0);
            }
        }
    }

    public void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }

    //업적 입력 메서드
    private void postAchievement(string key)
    {
        // GetInt returns 0 for a missing key, so an unposted achievement goes ahead. The flag is
        // written only on success, so a failed report is tried again on the next call.
        if (PlayerPrefs.GetInt(key) == 1)
        {
            return;
        }

        Social.ReportProgress(key, 100.0, (bool success) =>
        {
            if (success == true)
            {
                PlayerPrefs.SetInt(key, 1);
            }
        });
    }

    public void PostScore()
    {
        // The score reported is the total clear count.
        Social.ReportScore(UserMng.Instance.GetAllClearCount(), LB, (bool success) =>
        {
            if (success)
            {
                Debug.Log("Post Success");
            }
            else
            {
                Debug.Log("Post Fail");
            }
        });
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
