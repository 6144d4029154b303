/*
 * Plain record of one friend's id, name, score and picture source.
 */
using UnityEngine;

public class FacebookUserInfo{
	public string id;
	public string name;
	public int score;
	public string imageSource;
	public FacebookUserInfo(){}
}
