/*
 * Shapes used to deserialize the shop list response with JsonMapper; every item value is kept as a
 * string.
 */
using System.Collections.Generic;

public class Item_list
{
    public int result;
    public List<Shop_list> shop_list;
}
public class Shop_list
{
    public string item_id;
    public string item_name;
    public string type;
    public string item_num;
    public string cost;
    public string effect;
}
