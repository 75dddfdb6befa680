/*
 * Pause button handler that requests Show("pause") from GBNHZshow.
 */
using UnityEngine;
using UnityEngine.UI;


public class PauseAds : MonoBehaviour
{

    public static int AdsCounter;

    public void BTN_PauseClick()
    {
        GBNHZshow.Instance.Show("pause");
    }
}
