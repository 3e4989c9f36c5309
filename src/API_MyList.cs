/*
 * Data shapes for the player's owned list: an integer result plus one entry per monster, with
 * every stat and the registration value kept as strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class API_MyList{
  
  public int result;
  public List<API_MyList_info> mylist;

}

public class API_MyList_info {
  public string monster_name;
  public string monster_id;
  public string monster_number;
  public string monster_moid;
  public string monster_type;
  public string type;
  public string rank;
  public string level;
  public string attack;
  public string defense;
  public string hp;
  public string protect;
  public string regdate;
}
