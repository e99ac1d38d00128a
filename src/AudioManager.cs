/*
 * Keeps at most one background-music source alive. Each Play method first destroys the current
 * instance through StopBGM, then instantiates the fight or story prefab under this object and
 * keeps it for the next stop.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private AudioSource currentBGMObj;
    [SerializeField] private AudioSource fightBGMSourcePrefab;
    [SerializeField] private AudioSource storyBGMSourcePrefab;

    private void Awake()
    {
        this.currentBGMObj = null;
    }

    public void StopBGM()
    {
        if (currentBGMObj != null)
        {
            GameObject.Destroy(this.currentBGMObj.gameObject);
            currentBGMObj = null;
        }
    }

    public void PlayFightBGM()
    {
        StopBGM();
        currentBGMObj = GameObject.Instantiate(fightBGMSourcePrefab, this.transform);
    }
    
    public void PlayStoryBGM()
    {
        StopBGM();
        currentBGMObj = GameObject.Instantiate(storyBGMSourcePrefab, this.transform);
    }
}
