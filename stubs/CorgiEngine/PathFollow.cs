// Stand-in for the Corgi Engine kit's PathFollow (plain, for running the scripts without Unity).
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Moves its object along a path, point to point, at Speed.
	/// </summary>
	public class PathFollow : MonoBehaviour
	{
		public enum FollowType
		{
			MoveTowards,
			Lerp
		}

		/// how the object goes to the next point
		public FollowType Type = FollowType.MoveTowards;
		/// the path to follow
		public PathDefinition Path;
		/// units per second (MoveTowards) or lerp rate (Lerp)
		public float Speed = 1f;
		/// how near a point counts as reached
		public float MaxDistanceToGoal = 0.1f;

		/// the velocity of the last step, in units per second
		public Vector3 CurrentSpeed { get; protected set; }

		protected IEnumerator<Transform> _currentPoint;

		protected virtual void Start()
		{
			if (Path == null)
			{
				return;
			}
			_currentPoint = Path.GetPathEnumerator();
			_currentPoint.MoveNext();
			if (_currentPoint.Current != null)
			{
				transform.position = _currentPoint.Current.position;
			}
		}

		protected virtual void FixedUpdate()
		{
			if (_currentPoint == null || _currentPoint.Current == null)
			{
				return;
			}

			Vector3 lastPosition = transform.position;

			if (Type == FollowType.MoveTowards)
			{
				transform.position = Vector3.MoveTowards(transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
			}
			else if (Type == FollowType.Lerp)
			{
				transform.position = Vector3.Lerp(transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
			}

			if ((transform.position - _currentPoint.Current.position).sqrMagnitude < MaxDistanceToGoal * MaxDistanceToGoal)
			{
				_currentPoint.MoveNext();
			}

			if (Time.deltaTime > 0f)
			{
				CurrentSpeed = (transform.position - lastPosition) / Time.deltaTime;
			}
		}
	}
}
