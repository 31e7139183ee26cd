/*
 * Holds a serialized list of tip messages and, for a given index, writes that message into a given
 * Text and shows or hides it, or empties and hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelGuide : MonoBehaviour
{
    [Serializable]
    public class Guides
    {
        public bool tipShown = false;
        public string message;
    }
    
    public List<Guides> levelGuide;
    

    void Start()
    {

    }
    public void ShowLevelTip(int order,Text textField,bool state = true)
    {
        // An index out of range, which includes every index when the list is empty, returns
        // without touching the Text; the loop below then acts only when i equals order, which
        // gives the same result as indexing the list directly.
        if (order >= levelGuide.Count || order < 0)
        {
            return;
        }
        for(int i = 0;i<levelGuide.Count;i++)
        {
            if(i == order)
            {
                textField.gameObject.SetActive(state);
                textField.text = levelGuide[i].message;
            }
        }
    }
    public void EraseText(int temp,Text textField)
    {
        if (temp >= levelGuide.Count || temp < 0)
        {
            return;
        }
        for (int i = 0; i < levelGuide.Count; i++)
        {
            if(i == temp)
            {
                textField.gameObject.SetActive(false);
                textField.text = string.Empty;
            }
        }
    }
}
