using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turns unbuffered key and return events into evenly spaced ones: 0.25 s after a key, 0.75 s after
/// a return.
/// </summary>
public class XanaduTypewriterBuffer : MonoBehaviour
{
    // Public Variables
    public float timeBetweenKeys = 0.25f;
    public float timeAfterNewline = 0.75f;

    // Private Variables
    private Queue<int> keysToPlay;
    private float timer;
    private int lastKeyTriggered;


    // Use this for initialization
    void Start()
    {
        //XanaduTypewriterSound events to play KEY and RETURN sounds
        //No timed buffer, but still buffered so not all sounds will play at once

        EventManager.AddEventListener("typewriter-on-key-unbuffered", OnPlayKey, false);
        EventManager.AddEventListener("typewriter-on-return-unbuffered", OnPlayReturn, false);
        EventManager.AddEventListener("end-conversation", ClearQueue, false);
        keysToPlay = new Queue<int>();
    }

    // Update is called once per frame
    void Update()
    {
        
        // The next queued sound waits until the delay after the last one is over; an empty queue
        // leaves the timer at zero.
        timer = Mathf.MoveTowards(timer, 0, Time.deltaTime);

        if (timer == 0)
        {
            if (keysToPlay.Count > 0)
            {
                int k = keysToPlay.Dequeue();
                lastKeyTriggered = k; 
                if (k == 1)
                {
                    //Play a KEY
                    EventManager.TriggerEvent("typewriter-on-key");
                    timer = timeBetweenKeys;
                    
                }
                else if(k == 2)
                {
                    //Play a RETURN
                    EventManager.TriggerEvent("typewriter-on-return");
                    timer = timeAfterNewline;
                }
            }
            
        }
        
    }

    void OnPlayKey()
    {
        //Add a KEY to the queue
        keysToPlay.Enqueue(1);
    }

    void OnPlayReturn()
    {
        //Add a RETURN to the queue
        keysToPlay.Enqueue(2);
    }

    /// <summary>
    /// At the end of a conversation, pending keys are dropped and one return is queued instead, but
    /// only when the last sound played was a key.
    /// </summary>
    void ClearQueue()
    {
        if (lastKeyTriggered == 1 && keysToPlay.Count > 0)
        {
            keysToPlay.Clear();
            keysToPlay.Enqueue(2);
        }
    }
}
