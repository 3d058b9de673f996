/*
 * Handles taps on a book-list entry or a checkbox, and receives per-book data that sets the
 * entry's status icon, purchase marker and video flag. setBookPayState stores video_yn into
 * txt_mov_yn, which OnClick later reads to choose between the reading-video flow and the detail
 * window. The video flow writes study settings into ValueManager's shared hashValue, starts
 * startMybookAdd to send the goods code as request "tp3031", and opens the chapter list. On a
 * request error, a popup calls back NetworkOKPressed, which reloads the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class TP300_BookListClick: MonoBehaviour
{
    public UISprite booksIcn;
    public string   targetName;
    public GameObject payYn;
    public UILabel txt_mov_yn;
    private string[] booksNames = { "library_list_book_label_recommend", "library_list_book_label_finish", "library_list_book_label_sample"};

    //OnClick - Event Listener
    private void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if (targetName == "BookList")
        {
            // While the Checkbox child is scaled past 0.5 on x, book taps are ignored, so the
            // checkbox mode takes precedence over opening the book.
            if (transform.Find("Checkbox").transform.localScale.x > 0.5f)
                return;

            //PayYn여부에 따른 팝업 표시
            if (transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled)
            {
                PopupManager.SelectWindowWithPayment(true);
                return;
            }

            // 구매여부에 따라 해당 북 선택시 책읽는 영상 보여지도록 로직 수정.
            if (txt_mov_yn.text.Equals("Y"))
            {
                // 책읽는 영상 관련 셋팅
                if (ValueManager.getInstance != null)
                {
                    // The video flow sets study_kind to "mov" with every other study flag "N" and
                    // mov_yn "Y", using the entry's label as goods_name and its object name as
                    // goods_code.
                    ValueManager.getInstance.hashValue["study_kind"]    = "mov";
                    ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
                    ValueManager.getInstance.hashValue["goods_name"]    = gameObject.transform.Find("Label").GetComponent<UILabel>().text;
                    ValueManager.getInstance.hashValue["goods_code"]    = gameObject.name;
                    ValueManager.getInstance.hashValue["voca_yn"]       = "N";
                    ValueManager.getInstance.hashValue["gram_yn"]       = "N";
                    ValueManager.getInstance.hashValue["speak_yn"]      = "N";
                    ValueManager.getInstance.hashValue["lc_yn"]         = "N";
                    ValueManager.getInstance.hashValue["dic_yn"]        = "N";
                    ValueManager.getInstance.hashValue["svoca_yn"]      = "N";
                    ValueManager.getInstance.hashValue["mov_yn"]        = "Y";
                }

                // 책읽는 영상 학습 내역 추가
                StartCoroutine("startMybookAdd", gameObject.name);

                // The chapter list opens right away and does not wait for the startMybookAdd
                // request to finish.
                CommonFunction libraryGo = new CommonFunction();
                libraryGo.ChapterListGo();
            }
            else
            {
                // After the detail prefab is instantiated, the tag lookup sends the entry's object
                // name to ShowDetailWindowInit as the goods code.
                GameObject uiRootPopup    = Instantiate(Resources.Load("Prefabs/TP300_UIRootDetail") as GameObject) as GameObject;
                GameObject libraryUIRoot = GameObject.FindGameObjectWithTag("UIRootDetail");
                if (libraryUIRoot != null)
                {
                    libraryUIRoot.SendMessage("ShowDetailWindowInit", gameObject.name);
                }
            }
        }
        else if (targetName == "Checkbox")
        {
            // Each tap flips the Checkmark sprite's enabled state.
            if (transform.Find("Checkmark").GetComponent<UISprite>().enabled == true)
            {
                //체크박스가 체크상태
                transform.Find("Checkmark").GetComponent<UISprite>().enabled = false;
            }
            else
            {
                //체크박스가 체크상태가 아닐 때
                transform.Find("Checkmark").GetComponent<UISprite>().enabled = true;
            }
        }
    }

    private void setBookListData(string[] IconState)
    {
        // The first "Y" wins in the order 0, 1, 2, and each maps to a different sprite index; for
        // example, {"N","Y","Y"} shows booksNames[2]. At least three entries are needed whenever
        // the earlier ones are not "Y".
        if (IconState[0] == "Y")
        {
            booksIcn.enabled = true;
            booksIcn.spriteName = booksNames[1];
        }
        else if (IconState[1] == "Y")
        {
            booksIcn.enabled = true;
            booksIcn.spriteName = booksNames[2];
        }
        else if (IconState[2] == "Y")
        {
            booksIcn.enabled = true;
            booksIcn.spriteName = booksNames[0];
        }
        else
        {
            booksIcn.enabled = false;
        }
    }

    private void setBookPayState(Hashtable ht)
    {
        // A missing pay_yn counts as "N". In that case the disabled overlay is turned off, so
        // OnClick will not raise the payment popup, and the payYn marker is shown.
        if (ht.getObject("pay_yn", "N").ToString().Equals("N"))
        {
            if (gameObject.transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled)
                gameObject.transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled = false;

            payYn.SetActive(true);
        }
        else
        {
            payYn.SetActive(false);
        }

        // A missing video_yn becomes "N", which makes OnClick open the detail window.
        txt_mov_yn.text = ht.getObject("video_yn", "N").ToString();
    }

    IEnumerator startMybookAdd(string sel_goods_code)
    {
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", sel_goods_code);
        
        WWW www = WWWFactory.create("tp3031", ht_input);{
            WWWRetry retry = new WWWRetry(www, "tp3031", ht_input);
            yield return StartCoroutine(WWWFactory.isResult(retry));
            // retry.WWW holds the last attempt, so the error check below applies to that attempt.
            www = retry.WWW;
        };

        if (!string.IsNullOrEmpty(www.error))
        {
            // The popup calls NetworkOKPressed on this object, and the exception then ends the
            // coroutine.
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            
            //예외처리 추가
            throw new Exception(www.error);
        }
    }

    private void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }
}
