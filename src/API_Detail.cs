/*
 * Data shapes for a monster detail response: an integer result, one Brirolio's status fields, and
 * a list of skill id and level pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class API_Detail{
  
  public int result;
  public API_Detail_info brirolio_info;
  public List<Skill_info> skill_list;

}

public class API_Detail_info {

  public string monster_number;
  public string monster_name;
  public string monster_type;
  public string monster_mold;
  public string monster_personal;
  public string rank;
  /// <summary>
  /// Experience, stats and levels arrive as strings, so they must be parsed before any arithmetic.
  /// </summary>
  public string nextExp;
  public string curExp;
  public string attack;
  public string defense;
  public string hp;
  public string skill_point;
  public string flavor;
  public string protect;
  public string maxLv;
  public string curLv;
}

public class Skill_info {

  public string skill_id;
  public string skill_level;
}
