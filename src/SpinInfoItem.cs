/*
 * Fills one prize row with its text and its weight as a percent, then activates it; the child
 * lookups are repeated on every Init call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinInfoItem : MonoBehaviour
{
    private Text txt1;
    private Text txt2;

    public void Init(PrizeDesc data)
    {
        txt1 = transform.Find("txt1").GetComponent<Text>();
        txt2 = transform.Find("txt2").GetComponent<Text>();
        txt1.SetText(data.text);
        txt2.text = $"{data.weight}%";
        gameObject.SetActive(true);
    }
}
