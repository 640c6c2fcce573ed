using UnityEngine;
using MoreMountains.CorgiEngine;

public class RIPPathFollow : PathFollow {

    public bool isEnabled = false;
    public bool isFinished = false;

    private float initialSpeed;


    #region Standard Unity functions

    void Awake()
    {
        // Speed is captured before any Reset (the level resets its glider on the first spawn,
        // which can come before this Start), so Reset can restore it after reaching the end sets
        // it to 0.
        initialSpeed = this.Speed;
    }

    protected override void Start()
    {
        base.Start();

        this.Reset();
    }

    #endregion

    public void Reset()
    {
        // Rewinds to the first path point and snaps there; if the path yields no point, the flags
        // and speed are left as they were.
        _currentPoint = Path.GetPathEnumerator();
        _currentPoint.MoveNext();
        if (_currentPoint.Current == null) { return; }
        this.transform.position = _currentPoint.Current.position;

        // Set initial value.
        isEnabled = false;
        isFinished = false;
        Speed = initialSpeed;
    }

    protected override void FixedUpdate()
    {
        if (isEnabled)
        {

            if (_currentPoint == null || _currentPoint.Current == null) { return; }
            //Creates a lastPosition (last element in the path) so we can use it to calculate speed
            Vector3 lastPosition = this.transform.position;

            //Moves the Platform
            if (Type == FollowType.MoveTowards)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
            }
            else if (Type == FollowType.Lerp)
            {
                this.transform.position = Vector3.Lerp(this.transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
            }


            float distanceSquared = (transform.position - _currentPoint.Current.position).sqrMagnitude;

            if (distanceSquared < MaxDistanceToGoal * MaxDistanceToGoal)
            {
                // Reaching the last point stops movement for good instead of looping, until Reset
                // is called.
                if (_currentPoint.Current == Path.Points[Path.Points.Length - 1])
                {
                    this.Speed = 0;
                    isFinished = true;
                }
                else
                {
                    _currentPoint.MoveNext();
                }
            }

            //Updates the Platforms's current speed
            Vector3 currentPosition = this.transform.position;
            // Velocity in units per second, e.g. moving 0.1 in a 0.02 s step gives 5.
            CurrentSpeed = (currentPosition - lastPosition) / Time.deltaTime;
        }
    }

    void Update()
    {
    }
}
