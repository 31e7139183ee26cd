/*
 * Each time the object is enabled, fades the attached Image from transparent to opaque black,
 * raising alpha by 0.75 per second, so the fade takes about 1.33 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fade_InController : MonoBehaviour
{
    public Fade_InController()
    {

    }

    void Awake()
    {
        
    }

    void OnEnable()
    {
        StartCoroutine(fadeIn());
        Debug.Log("Fading in");
    }
    IEnumerator fadeIn()
    {
        Color col = Color.black;

        col.a = 0;

        // MoveTowards stops at exactly 1, so this equality test does end the loop.
        while (col.a != 1)
        {
            col.a = Mathf.MoveTowards(col.a, 1, .75f * Time.deltaTime);
            GetComponent<Image>().color = col;
            yield return null;
        }


    }
   





    }
