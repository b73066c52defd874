/*
 * Wraps Unity's Social API for sign-in, the leaderboard screen, score reporting and achievements.
 * The reporting methods do nothing unless the local user is already authenticated, and their
 * failures are only logged.
 */
using UnityEngine;

public class SocialServicesHelper : Singleton<SocialServicesHelper> {

    /// <summary>
    /// Sign-in.
    /// </summary>
    public void SignIn() {
        if (!Social.localUser.authenticated) {
            // The callback only logs the outcome and does not store it; later calls read
            // Social.localUser.authenticated instead.
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    Debug.Log("You've successfully logged in");
                } else {
                    Debug.Log("Login failed for some reason");
                }
            });
        } else {
            Debug.Log("User already authenticated.");
        }
    }

    /// <summary>
    /// Show leaderboard controller.
    /// </summary>
    public void ShowLeaderboard() {
        if (!Social.localUser.authenticated) {
            // This trick is to check if user is authenticated to google services or not.
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    Debug.Log("You've successfully logged in");
                    Social.ShowLeaderboardUI();
                } else {
                    Debug.Log("Login failed for some reason");
                    // Failure is broadcast with a null payload so that listeners of this event can
                    // respond, and the leaderboard is not shown.
                    EventManagerScript.TriggerEvent(EventManagerScript.EVENT__FAIL_TO_SIGNIN_TO_GOOGLE_SERVICES, null);
                }
            });
        } else {
            Debug.Log("User already authenticated.");
            // Show leaderboard in case when user is already authenticated.
            Social.ShowLeaderboardUI();
        }
    }

    public void UpdateLeaderboardData(int bestScore, int totalNumberOfcakes) {
        if (Social.localUser.authenticated) {
            // The two reports run independently, so a failure in one leaves the other unaffected,
            // and each callback logs its own error.
            Social.ReportScore(bestScore, Constants.LEADERBOARD_BEST_SCORE__ID, success => {
                if (!success) {
                    Debug.Log("Error updating best score leaderboard");
                }
            });

            Social.ReportScore(totalNumberOfcakes, Constants.LEADERBOARD_CAKE_HITS__ID, success => {
                if (!success) {
                    Debug.Log("Error updating total cake hits leaderboard");
                }
            });
        }
    }

    public void MarkAchievment(string achievmentId) {
        if (Social.localUser.authenticated) {
            // A progress of 100.0 reports the achievement as fully completed.
            Social.ReportProgress(achievmentId, 100.0, result => {
                if (!result) {
                    Debug.Log("Error updating achievment (" + achievmentId + ")");
                }
            });
        }
    }
}
