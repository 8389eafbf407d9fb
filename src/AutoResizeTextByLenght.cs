/*
 * The AutoResize coroutine loops forever, pausing 0.1 seconds on each pass without changing
 * anything, and Start has an empty body.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class AutoResizeTextByLenght : MonoBehaviour
{
    Text t;
    public int LenghtByChar=5;
    void Start()
    {
        
    }
    IEnumerator AutoResize()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }
}
