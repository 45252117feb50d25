/*
 * Keeps the popup text element in a static field set in Start. Collect_Coins shows the gained
 * amount, adds it to the saved coin total and calls Coins.CoinsDown. After two seconds it calls
 * Coins.CoinsUp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CoinCollect : MonoBehaviour
    {

        public static TMP_Text popup;
        
        void Start()
        {
            popup = GetComponent<TMP_Text>();
        
        }

        public static IEnumerator Collect_Coins(int value)
        {
            popup.SetText("+ " + value.ToString() + " coins");
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + value);
            Coins.CoinsDown();
            yield return new WaitForSeconds(2);
            Coins.CoinsUp();
        }
    }
