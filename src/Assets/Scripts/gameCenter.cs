using UnityEngine;

public class gameCenter{
	
	public static string leaderboardName = "questkeeper_endless_distance";
	
	public static UnityEngine.SocialPlatforms.ILeaderboard qkLeaderboard;
	
	public static int lastReportedScoreVal = -1;
	
	public static gameCenterState state;
	public static gameCenterState lastState;
	
	public static bool firstReportSent = false;
	
	public static float time;
	
	public static bool canUseGameCenter(){
		bool isIOS = false;
		#if UNITY_IPHONE
		isIOS = true;
		#endif
		return remoteUpdate.enableGameCenter && isIOS;
	}
	
	public static void setup(){
		
	}
	
	public static void update(){
		if (state == gameCenterState.init){
			if (lastState != state){
				lastState = state;
				
				//if multiple authenticators are allowed, the second time it causes unity errors
				if (UnityEngine.Social.localUser.authenticated){
					//already authenticated for some reason so just move onto the reportScore phase
					state = gameCenterState.firstLoad;
				}else{
					firstReportSent = false;
					//authenticate local user
					UnityEngine.Social.localUser.Authenticate(ProcessAuthentication);
				}
			}
		}else if (state == gameCenterState.firstLoad){
			if (lastState != state){
				lastState = state;
				
				UnityEngine.Social.localUser.Authenticate(ReportScore);
				
			}
		}else if (state == gameCenterState.show){
			// localUser authenticated
			if ((Time.realtimeSinceStartup - time > 3) || firstReportSent){
				UnityEngine.Social.ShowLeaderboardUI();
				firstReportSent = true;
				state = gameCenterState.done;
			}
		}
		
	}
	
    public static void ReportScoreSilent(){
		if (canUseGameCenter() && UnityEngine.Social.localUser.authenticated){
			
			// send score to pre-set leaderboard
			qkLeaderboard = UnityEngine.Social.CreateLeaderboard();
			qkLeaderboard.id = leaderboardName;
			
			int newScore = saveData.data.bestTravelDist_endless.getVal();
			
			if (newScore > lastReportedScoreVal){
				UnityEngine.Social.ReportScore(newScore, leaderboardName, (bool result) => {
					if (result){
						
						lastReportedScoreVal = newScore;
					}
				});
			}
		}
    }
	
    public static void ReportScore(bool success){
		
		if (canUseGameCenter()){
			
		 	if (success){
				
				// send score to pre-set leaderboard
				qkLeaderboard = UnityEngine.Social.CreateLeaderboard();
				qkLeaderboard.id = leaderboardName;
	
				int newScore = saveData.data.bestTravelDist_endless.getVal();
				
				if (newScore > lastReportedScoreVal){
					UnityEngine.Social.ReportScore(saveData.data.bestTravelDist_endless.getVal(), leaderboardName, (bool result) => {
						if (result){
							
							lastReportedScoreVal = newScore;
						}
						time = Time.realtimeSinceStartup;
				        state = gameCenterState.show;
				    });
				}else{
					time = Time.realtimeSinceStartup;
				    state = gameCenterState.show;
				}
			} else {
				firstReportSent = false;
				state = gameCenterState.error;
			}
		}else{
			state = gameCenterState.done;
		}
    }
	
	public static void show(){
		UnityEngine.Social.ShowLeaderboardUI();
	}
	
	private static void ProcessAuthentication(bool success) {
		if (success){
			state = gameCenterState.firstLoad;
		}else{
			state = gameCenterState.error;
		}
	}
}
