/*
 * Plain record of one item's id, coin cost, name and description, set by the constructor; fields
 * stay public and writable.
 */
using UnityEngine;

public class Props {
	
	public int proper_id;		//道具id
	public int proper_cost;	//购买需要的游戏币数量
	
	public string proper_name; //道具名称
	public string proper_describle;	//道具描述
	
	
	public Props(int p_id, int p_cost, string p_name, string p_describle){
		
		proper_id = p_id;
		proper_cost = p_cost;
		proper_name = p_name;
		proper_describle = p_describle;
	}
}
