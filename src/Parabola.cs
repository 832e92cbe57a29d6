/*
 * Moves a projectile from a start to an end point: horizontally along the start-to-end line in the
 * XZ plane with initial speed _startSpeedX and constant acceleration _windResistance, vertically
 * under _gravity. The constructor, or Init after StartPos or EndPos change, solves the flight time
 * and the starting vertical speed. GetBulletPosition then steps a position forward on each call,
 * deriving elapsed time from how far the point has moved horizontally.
 */
using UnityEngine;

class Parabola
{
    private Vector3 _startPos = new Vector3(0, 0, 0);
    private Vector3 _endPos = new Vector3(0, 0, 0);
    private readonly float _startSpeedX = 0.2f;
    private float _speedY;
    private float _speedX;
    private float _startSpeedY;
    private float _totalTime;
    /// <summary>
    /// Added directly to vertical speed, so a downward pull needs a negative value, as in the
    /// default.
    /// </summary>
    private float _gravity = -20;
    private float _windResistance = 0.05f;

    private Vector3 _postion = new Vector3(0, 0, 0);
    private Vector3 _speed = new Vector3(0, 0, 0);

    public Parabola(Vector3 startPos, Vector3 endPos, float startSpeed, float gravity, float windResistance)
    {
        _startPos = startPos;
        _endPos = endPos;
        _startSpeedX = startSpeed;

        _gravity = gravity;
        _windResistance = windResistance;

        float heritzontalDis = dis(_startPos, _endPos);
        // Solves d = v0*T + 0.5*a*T^2 for T, so windResistance must not be 0. Example: v0 1, a 1,
        // d 4 gives T = (3 - 1)/1 = 2.
        float totalTime = (Mathf.Sqrt(_startSpeedX * _startSpeedX + 2 * _windResistance * heritzontalDis) - _startSpeedX) / _windResistance;
        float verticalDis = endPos.y - startPos.y;

        _totalTime = totalTime;
        // Vertical start speed that reaches the end height at T; with the example above, equal
        // heights and gravity -20 give (0 + 40)/2 = 20.
        _startSpeedY = (verticalDis - 0.5f * _gravity * totalTime * totalTime) / totalTime;
    }

    /// <summary>
    /// Must be called after changing StartPos or EndPos, whose setters do not recompute the flight.
    /// </summary>
    public void Init()
    {
        float heritzontalDis = dis(_startPos, _endPos);
        float totalTime = (Mathf.Sqrt(_startSpeedX * _startSpeedX + 2 * _windResistance * heritzontalDis) - _startSpeedX) / _windResistance;
        float verticalDis = _endPos.y - _startPos.y;

        _totalTime = totalTime;
        _startSpeedY = (verticalDis - 0.5f * _gravity * totalTime * totalTime) / totalTime;
    }

    /// <summary>
    /// Recovers elapsed time from p's horizontal distance to the start, so p is expected to lie on
    /// the flight line; sets both speeds for that time and reports true until within 0.05 of the
    /// flight time.
    /// </summary>
    private bool SetPoint(Vector3 p)
    {
        float heritzontalDis = dis(_startPos, p);
        float time = (Mathf.Sqrt(_startSpeedX * _startSpeedX + 2 * _windResistance * heritzontalDis) - _startSpeedX) / _windResistance;
        float verticalDis = p.y - _startPos.y;

        _speedX = _startSpeedX + WindResistance * time;
        _speedY = _startSpeedY + _gravity * time;


        if( time < _totalTime - 0.05)
        {
            return true;
        }
        return false;
    }

    private float dis(Vector3 a, Vector3 b)
    {
        Vector2 aa = new Vector2(a.x, a.z);
        Vector2 bb = new Vector2(b.x, b.z);
        return (bb - aa).magnitude;
    }

    /// <summary>
    /// Returns false and leaves p unchanged once the point is near the end, which marks arrival;
    /// otherwise advances p by dt using the speeds at its current time.
    /// </summary>
    public bool GetBulletPosition(ref Vector3 p, float dt)
    {
        bool ret = SetPoint(p);
        if (!ret)
        {
            return false;
        }

        Vector3 bulletPos = p;
        Vector3 dir = (new Vector3(_endPos.x, 0, _endPos.z) - new Vector3(_startPos.x, 0, _startPos.z)).normalized;
        bulletPos += _speedX * dir * dt + 0.5f * _windResistance * dt * dt * dir;
        bulletPos.y += _speedY * dt + 0.5f * _gravity * dt * dt;

        p = bulletPos;
        return true;
    }

    public float Gravity
    {
        get
        {
            return _gravity;
        }
    }

    public float WindResistance
    {
        get
        {
            return _windResistance;
        }
    }

    public Vector3 StartPos
    {
        get
        {
            return _startPos;
        }
        set
        {
            _startPos = value;
        }
    }

    public Vector3 EndPos
    {
        get
        {
            return _endPos;
        }
        set
        {
            _endPos = value;
        }
    }

    public float SpeedX
    {
        get
        {
            return _speedX;
        }
    }

    public float SpeedY
    {
        get
        {
            return _speedY;
        }
    }
}
