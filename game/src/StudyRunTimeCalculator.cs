/// <summary>
/// Measures active study time, leaving out pauses, on the engine's clock. Start (and ReStart) begin
/// a new measurement from zero; Stop ends it and returns the time in milliseconds as an integer
/// string, and further Stops return the same value until the next Start. Pause and Resume act only
/// while a measurement runs, so a Pause before Start or a Resume without a Pause does nothing.
/// </summary>
public class StudyRunTimeCalculator
{
	bool _running;
	bool _paused;
	float _since;
	float _elapsed;

	public void Start()
	{
		_elapsed = 0f;
		_since = UnityEngine.Time.realtimeSinceStartup;
		_running = true;
		_paused = false;
	}

	public void ReStart()
	{
		Start();
	}

	public void Pause()
	{
		if (!_running || _paused) return;
		_elapsed += UnityEngine.Time.realtimeSinceStartup - _since;
		_paused = true;
	}

	public void Resume()
	{
		if (!_running || !_paused) return;
		_since = UnityEngine.Time.realtimeSinceStartup;
		_paused = false;
	}

	public string Stop()
	{
		Pause();
		_running = false;
		_paused = false;
		return ((long)System.Math.Round(_elapsed * 1000.0)).ToString();
	}
}
