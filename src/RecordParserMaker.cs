/*
 * On start, replaces the attached GUIText's text with RecordCodeGenerater.LogCode applied to that
 * text.
 */
using UnityEngine;

public class RecordParserMaker : MonoBehaviour
{

    private GUIText txt;
    void Start()
    {
        txt = gameObject.GetComponent<GUIText>();        
        txt.text = RecordCodeGenerater.LogCode(txt.text);
    }
    
    
    void Update()
    {
    }
}
