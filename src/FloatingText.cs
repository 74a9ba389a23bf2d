/*
 * Shows a label that rises and fades for floatTime seconds after Play places it at a position,
 * then Update hides the object. Opacity follows the time left over floatTime: 0.25 s left of 1 s
 * gives alpha 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    private float timeLeft;

    public float floatTime = 1.0f;
    public float floatSpeed = 10;
    public Text text;
    private Vector3 oriPos;
    // Start is called before the first frame update
    void Start()
    {
        oriPos = transform.position;
    }

    public void SetText(string t)
    {
        text.text = t;
    }

    public void Play(Vector3 v)
    {
        gameObject.SetActive(true);
        oriPos = v;
        transform.position = oriPos  ;
        timeLeft = floatTime;
    }

    void Update()
    {
        if(timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            
            var color = text.color;
            color.a = Mathf.Lerp(0, 1, timeLeft / floatTime);
            text.color = color;
            
            // x and z stay at the play position while y climbs floatSpeed units every frame.
            transform.position = new Vector3(oriPos.x,transform.position.y + floatSpeed, oriPos.z);
        }else
        {
            gameObject.SetActive(false);
        }
    }
}
