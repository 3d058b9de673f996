/*
 * Holds three process-wide strings in static fields behind get/set properties: popup data (empty
 * at start), popup tab (lst_menu_level) and shop mode (btn_my).
 */
using UnityEngine;


public static class TP300_DataSet {
	private static string _selPopupData = string.Empty;
	private static string _selPopupTab  = "lst_menu_level";
	private static string _ShopMode  = "btn_my" ;
  	public static string selPopupData {
    	get { return _selPopupData; }
    	set { _selPopupData = value;}
  	}
	
	public static string selPopupTab {
    	get { return _selPopupTab; }
    	set { _selPopupTab = value;}
  	}
	
	public static string ShopMode {
    	get { return _ShopMode; }
    	set { _ShopMode = value;}
  	}
}	
