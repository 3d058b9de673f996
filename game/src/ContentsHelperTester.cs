/*
 * Exercises ContentsHelper with sample data. Start builds three products as Hashtables holding
 * product_id, product_version and product_contents, where product_contents is a list of file URLs.
 * It passes them to the static DownloadProducts call and then polls Progress every 0.1 s. The
 * finish, error and progress handlers are empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContentsHelperTester : MonoBehaviour
{
	// Use this for initialization
	void Start(){
		// The handlers are attached before DownloadProducts runs, so events raised during that
		// call are still received.
		ContentsHelper.OnDownloadFinished += OnDownloadFinished;
		ContentsHelper.OnError += OnError;
		
		List<string> contents1 = new List<string>();
		contents1.Add("https://files.example/contents/mp3/1.mp3");
		contents1.Add("https://files.example/contents/mp3/2.mp3");
		contents1.Add("https://files.example/contents/mp3/3.mp3");
		contents1.Add("https://files.example/contents/mp3/9.mp3");
		
		List<string> contents2 = new List<string>();
		contents2.Add("https://files.example/contents/mp3/4.mp3");
		contents2.Add("https://files.example/contents/mp3/5.mp3");
		contents2.Add("https://files.example/contents/mp3/6.mp3");
		contents2.Add("https://files.example/contents/mp3/7.mp3");
		contents2.Add("https://files.example/contents/mp3/8.mp3");
		
		// This list reuses URLs that already appear in the first two products, which tests
		// downloading the same files for more than one product.
		List<string> contents3 = new List<string>();
		contents3.Add("https://files.example/contents/mp3/1.mp3");
		contents3.Add("https://files.example/contents/mp3/2.mp3");
		contents3.Add("https://files.example/contents/mp3/3.mp3");
		contents3.Add("https://files.example/contents/mp3/7.mp3");
		contents3.Add("https://files.example/contents/mp3/8.mp3");

		Hashtable product1 = new Hashtable();
		product1["product_id"] = "id_0001";
		product1["product_version"] = "888";
		product1["product_contents"] = contents1;
		
		Hashtable product2 = new Hashtable();
		product2["product_id"] = "id_0002";
		product2["product_version"] = "999";
		product2["product_contents"] = contents2;
		
		Hashtable product3 = new Hashtable();
		product3["product_id"] = "id_0003";
		// This version is not numeric, unlike the other two products.
		product3["product_version"] = "xxx";
		product3["product_contents"] = contents3;
		
		List<Hashtable> products = new List<Hashtable>();
		products.Add(product1);
		products.Add(product2);
		products.Add(product3);


		ContentsHelper.DownloadProducts(products);

		// The method is invoked by its name string. Renaming Progress would stop these calls
		// without any compile error.
		InvokeRepeating("Progress", 0, 0.1f);
	}
	
	void OnError(object sender, ContentsHelperEventArgs e){

	}
	
	void OnDownloadFinished(object sender, ContentsHelperEventArgs e){

	}
	
	void Progress(){
		
	}
}
