/*
 * Drives the score and game-over UI. Numbers are drawn as one instantiated digit image per decimal
 * digit from numList, laid out left to right under a parent transform. showNum rebuilds the live
 * score under pos1 with a shrink-grow-settle pulse. showOverImage swaps the score panel for the
 * over panel, counts the final score up under pos_1, shows the saved best under pos_2 and reveals
 * the rate and top buttons in turn. Buttons reload the "Game" or "Logo" scenes, open
 * Global.rateUrl or just play the click sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICtrl : MonoBehaviour {

    public AudioClip clickClip;
    /// <summary>
    /// Must hold ten prefabs indexed by digit value 0 to 9, each with an Image component.
    /// </summary>
    public GameObject[] numList;
    public Transform pos1;
    public Transform pos_1;
    public Transform pos_2;
    public GameObject wrong;
    public Button goBtn;
    public Button rateBtn;
    public Button topBtn;
    public Button homeBtn;
    public Image leftImg;
    public Image rightImg;
    public GameObject overPanle;
    public GameObject scorePanle;
    /// <summary>
    /// Running value for the game-over count-up, starting at 0.
    /// </summary>
    int score=0;
    // Use this for initialization
    void Start()
    {
        showNum(0);
        goBtn.onClick.AddListener(clickGo);
        topBtn.onClick.AddListener(showGameCenter);
        rateBtn.onClick.AddListener(goRate);
        homeBtn.onClick.AddListener(goHome);
    }

    void showGameCenter()
    {
        AudioSource.PlayClipAtPoint(clickClip, transform.position);
    }

    void goRate()
    {
        AudioSource.PlayClipAtPoint(clickClip, transform.position);
        Application.OpenURL(Global.rateUrl);
    }

    void clickGo()
    {
        Application.LoadLevel("Game");
    }

    void goHome()
    {
        Application.LoadLevel("Logo");
    }

    public void showNum(int n)
    {
        //从高位到低位
        ClearDigit(pos1);
        // Digits are placed from the most significant one. For 42, '4' goes at pos1's x and '2' at
        // x plus the first image's width plus 6.
        char[] nArr = n.ToString().ToCharArray();
        float posX = pos1.localPosition.x;
        foreach (char a in nArr)
        {
            // Negative numbers are not handled, because int.Parse('-') throws.
            int temp = int.Parse(a.ToString());
            GameObject preN = (GameObject)Instantiate(numList[temp]);
            Image img = preN.GetComponent<Image>();
            preN.transform.SetParent(pos1);
            preN.transform.localPosition = new Vector3(posX, pos1.localPosition.y, 0);
            posX += img.rectTransform.sizeDelta.x + 6;
            preN.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        }
        // Three 0.2 s tweens of the parent give the whole number a 0.6 → 1.3 → 1 pulse lasting 0.6
        // s.
        Sequence seq = DOTween.Sequence();
        seq.Append(pos1.transform.DOScale(new Vector3(0.6f, 0.6f, 1), 0.2f));
        seq.Append(pos1.transform.DOScale(new Vector3(1.3f, 1.3f, 1), 0.2f));
        seq.Append(pos1.transform.DOScale(new Vector3(1f, 1f, 1), 0.2f));
    }

    void ClearDigit(Transform parentObj)
    {
        for (int i = 0; i < parentObj.childCount; i++)
        {
            GameObject childObj = parentObj.GetChild(i).gameObject;
            // Destroy takes effect at the end of the frame, so childCount does not drop during the
            // loop and every old digit is removed.
            GameObject.Destroy(childObj);
        }
    }

    public void showWrongImage(bool b)
    {
        wrong.SetActive(b);

    }
    public void showPlayBtn(bool b)
    {
        goBtn.gameObject.SetActive(b);
    }

    IEnumerator startBtnEff()
    {
        // Reveals rateBtn 0.3 s after the game-over screen and topBtn 0.3 s after that.
        yield return new WaitForSeconds(0.3f);
        rateBtn.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        topBtn.gameObject.SetActive(true);
    }

    public void showOverImage()
    {
        scorePanle.SetActive(false);
        overPanle.SetActive(true);
        StartCoroutine(goDelNum());
        StartCoroutine(startBtnEff());
        int best = PlayerPrefs.GetInt("bestScore");
        showOverNum(best, pos_2);
    }

    public void hideTipImage()
    {
        leftImg.gameObject.SetActive(false);
        rightImg.gameObject.SetActive(false);

    }


    void showOverNum(int n, Transform p)
    {
        ClearDigit(p);
        char[] nArr = n.ToString().ToCharArray();
        // Uses pos1's local offsets even for other parents, so pos_1 and pos_2 digits start at the
        // same relative spot as the live score.
        float posX = pos1.localPosition.x;
        foreach (char a in nArr)
        {
            int temp = int.Parse(a.ToString());
            GameObject preN = (GameObject)Instantiate(numList[temp]);
            Image img = preN.GetComponent<Image>();
            preN.transform.SetParent(p);
            preN.transform.localPosition = new Vector3(posX, pos1.localPosition.y, 0);
            posX += img.rectTransform.sizeDelta.x + 6;
            preN.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        }
    }
    //获得分数动画
    IEnumerator goDelNum()
    {
        // Steps by about a fifth of the final score. For 23, addN is 4 and the display shows 0, 4,
        // 8, 12, 16 and 20, one every 0.05 s, then 23.
        int addN = Global.score / 5;
        if (addN < 1)
        {
            addN = 1;
        }
        while (score < Global.score)
        {
            showOverNum(score, pos_1);
            yield return new WaitForSeconds(0.05f);
            score += addN;
        }
        // Step sizes rarely land exactly on the target, so the final value is clamped and drawn
        // once more.
        score = Global.score;
        showOverNum(score, pos_1);
    }
}
