/*
 * Holds an upgrade estimate: result, projected status, message, and exp and money strings that
 * default to "0".
 */
using UnityEngine;

public class API_Upgrade_Estimation{
  
  public int result;
  public API_Detail_info brirolio_status;
  public string message;

  public string exp = "0";
  public string money = "0";

}
