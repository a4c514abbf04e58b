/*
 * Sends form posts to serverUrl without waiting: a payment amount to the pay path, and a score
 * with its type to the highscore path. The WWW requests are started, but their results are not
 * read.
 */
using UnityEngine;

public class NetUntils {
	
	//游戏服务器地址
	public string serverUrl = "http://localhost:8080/";
	
	//记录付费
	public void RecordPayInfo(int yuan) {
		WWWForm form = new WWWForm();
		form.AddField("yuan", yuan.ToString());
		new WWW(serverUrl + "pay", form);
	}
	
	//上传成绩
	public void UploadHighscore(int type, string score) {
		WWWForm form = new WWWForm();
		form.AddField("type", type.ToString());
		form.AddField("score", score);
		new WWW(serverUrl + "highscore", form);
	}
}
