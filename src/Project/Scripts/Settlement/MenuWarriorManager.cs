/*
 * Each time a countdown of _timeBetweenRandomEvents seconds runs out, restarts it and plays a
 * randomly picked clip on the Animator.
 */
using UnityEngine;

public class MenuWarriorManager : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private AnimationClip[] _randomEventsAnimations;
    [SerializeField] private float _timeBetweenRandomEvents;
    
    private float _timerBetweenRandomEvents;
    
    private void Awake()
    {
        ResetTimer();
    }

    private void Update()
    {
        _timerBetweenRandomEvents -= Time.deltaTime;

        if (_timerBetweenRandomEvents <= 0)
        {
            // Resetting rather than subtracting drops any overshoot: with an interval of 5 and a
            // timer at -0.02, the next countdown starts at 5.
            ResetTimer();
            PlayRandomEventAnimation();
        }
    }

    private void PlayRandomEventAnimation()
    {
        // The integer Random.Range excludes its max, giving indices 0 to Length-1.
        int randomEvent = Random.Range(0, _randomEventsAnimations.Length);
        AnimationClip randomAnimation = _randomEventsAnimations[randomEvent];
        
        // The Animator plays the state that has the clip's name.
        _animator.Play(randomAnimation.name);
    }
    
    private void ResetTimer()
    {
        _timerBetweenRandomEvents = _timeBetweenRandomEvents;
    }
}
