/*
 * Plays a footstep when its object has moved since the last frame and at least timeInterval
 * seconds have passed since the last step, picking a random clip from the AudioManager list for
 * stepCategory and the upper-cased floor type.
 */
using UnityEngine;

public class StepsPlayer: MonoBehaviour {

	public AudioSource source;
	public bool doSteps = true;
	public float timeInterval = 0.5f;
	public float volume = 0.4f;

	public FloorTypes floorType;
    public string stepCategory;
    protected StepSoundCategory currentStepSoundCategory = new StepSoundCategory();
    protected Vector3 currentPosition;
	protected Vector3 lastPosition = Vector3.zero;
	protected Vector3 lastStepPosition = Vector3.zero;
	protected float timeSinceLastStep;
    
    void Start ()
	{
		currentPosition = this.transform.position;
	}
    
	void Update ()
	{
		if (doSteps) {
			DoStepSounds ();
		}
	}

	protected void DoStepSounds()
    {
        currentPosition = this.transform.position;
        float distance = Vector3.Distance(currentPosition, lastPosition);
        if (distance <= Mathf.Epsilon)
            return;
        
		// timeSinceLastStep holds the time of the last step, e.g. last step at 10.2 with a 0.5
		// interval allows the next from 10.7.
		float timeBetweenLastStep = Time.time - timeSinceLastStep;
		if (timeBetweenLastStep >= timeInterval)
		{
			var list = AudioManager.instance.getSoundListCategoryType(stepCategory, floorType.ToString().ToUpper());
            if (list != null) {
				AudioManager.instance.getRandomSoundFromList (list).playOneShot (source, volume);
            }
            timeSinceLastStep = Time.time;
            lastStepPosition = currentPosition;
		}
		lastPosition = currentPosition;
	}
}
