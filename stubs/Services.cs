// Stand-ins for the services the phone reaches: analytics, ads and the store's review prompt. Each call prints one line.
using UnityEngine;

public class GALevel {
	public string Level;
}

public class GoogleAnalytics {
	public static GoogleAnalytics instance = new GoogleAnalytics();
	public void Add (GALevel level) { Debug.Log("GoogleAnalytics.Add " + level.Level); }
	public void Dispatch () { Debug.Log("GoogleAnalytics.Dispatch"); }
}

public class AidController {
	public static AidController instance = new AidController();
	public void OnDemand () { Debug.Log("AidController.OnDemand"); }
	public void OnExit () { Debug.Log("AidController.OnExit"); }
}

public class NendAdIcon {
	public static NendAdIcon Instance = new NendAdIcon();
	public void Show () { Debug.Log("NendAdIcon.Show"); }
	public void Hide () { Debug.Log("NendAdIcon.Hide"); }
}

public class AskToReview : MonoBehaviour {
	void ShowDialog () { Debug.Log("AskToReview.ShowDialog"); }
}
