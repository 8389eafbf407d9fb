/*
 * Rotates gold popups through Indicators. A gain within 0.1 seconds of the last launch adds to
 * that popup's shown total instead of launching another, so 5 then 3 shows +8.
 */
using UnityEngine;

public class GoldIndicatorPool : MonoBehaviour {


    public GoldIndicatorBehaviour[] Indicators;
    private int current;
    private float timeLast;
    private double ammountLast;

	
	public void SendIndicator (double ammount) {

        if(timeLast+0.1f> Time.time){

            ammountLast += ammount;
            Indicators[current].text.text = "+" + GameManager._instance.formatBigNum(ammountLast);
        }
        else{
	        current++;
	        current = current%Indicators.Length;
	        Indicators[current].Launch(ammount);

            ammountLast = ammount;
            timeLast = Time.time;
        }
	}
}
