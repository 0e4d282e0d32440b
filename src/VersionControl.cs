/*
 * Checks the app version once at startup and keeps this object across scene loads. It posts the
 * package name, channel, user id, nickname and version as a form. It turns the JSON reply into a
 * versionInfo, stores the country on the user data, quits when the block flag is 1 and opens the
 * update link when the update flag is 1.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class VersionControl : MonoBehaviour {
	
	private const string version = "3.0.0";
	private const string packageName = "cn.com.dorbefen.tadpole";
	private const string svrURL = "http://www.zennono.example/game/gate/check.php";
	
	 private class versionInfo{
		public int status;
		public int isupdate;
		public string update_version;
		public string update_url;
		public int isblock;
		public string country;
	}
	
	private versionInfo verInfo ;
	 
   private System.Action<string> onGetVersionDone ;

	// Use this for initialization
	void Start () {
		// The object survives scene loads, so the request coroutine keeps running after the scene
		// changes.
		DontDestroyOnLoad(gameObject);
		checkVersion();
	}

	private void checkVersion()
	{
		onGetVersionDone += getVersionDone;
		StartCoroutine(getVersionInfo(onGetVersionDone));
	}

	private IEnumerator getVersionInfo(System.Action<string> result){
		WWWForm form = new WWWForm();
		form.AddField("package-name",packageName);
		form.AddField("channel","GooglePlay");
		form.AddField("uid",Singleton<UserData>.Instance.UserId);
		form.AddField("nickname",Singleton<UserData>.Instance.NickName);
		form.AddField("version",version);		
		WWW w = new WWW(svrURL, form);
		yield return w;
	 
		// A network error passes null, which getVersionDone ignores.
		if (!string.IsNullOrEmpty(w.error))
	    {
		    result(null);
		}
		else{
			result(w.text);
		}
	}
	
	private void getVersionDone(string result){
		
		if(string.IsNullOrEmpty(result)){
			return;
		}

		verInfo = parse(result);

		// Only a reply whose status is 0 is acted on; a reply with no status key also keeps the
		// default 0 and passes.
		if(verInfo == null || verInfo.status != 0){
			return;
		}
		
	   Singleton<UserData>.Instance.Country = verInfo.country;
		
		
	
		if(verInfo.isblock == 1){
			Application.Quit();
		}
		 
		
		if(verInfo.isupdate == 1){
			Application.OpenURL(verInfo.update_url);
		}
 		
	}
	
	/// <summary>
	/// Unparseable JSON is swallowed and yields null. A missing key leaves its field at the
	/// default, 0 or null. The casts expect integer and string JSON values.
	/// </summary>
	private versionInfo parse(string result){
		
		if(string.IsNullOrEmpty(result)){
			return null;
		}
		
		JsonData jd = null;
		try{
			jd = JsonMapper.ToObject(result);
		}
		catch{}
		
		if(jd == null){
			return null;
		}
		
		versionInfo vInfo = new versionInfo();
		if (jd.Keys.Contains("status")){
			vInfo.status = (int)jd["status"];
		}
		if (jd.Keys.Contains("isupdate")){
			vInfo.isupdate = (int)jd["isupdate"];
		}
		if (jd.Keys.Contains("update_version")){
			vInfo.update_version = (string)jd["update_version"];
		}
		if (jd.Keys.Contains("update_url")){
			vInfo.update_url = (string)jd["update_url"];
		}
		if (jd.Keys.Contains("isblock")){
			vInfo.isblock = (int)jd["isblock"];
		}
		if (jd.Keys.Contains("country")){
			vInfo.country = (string)jd["country"];
		}
		return vInfo;
	}
	
}
