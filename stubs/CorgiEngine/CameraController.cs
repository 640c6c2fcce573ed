// Stand-in for the Corgi Engine kit's CameraController (plain, for running the scripts without Unity).
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// The level camera: after everything has moved it follows the player, keeps its view inside the
	/// level limits, zooms between MinimumZoom (player still) and MaximumZoom (player at full input),
	/// and shakes when told.
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		/// whether the camera goes after the player
		public bool FollowsPlayer = true;

		/// orthographic size with the player standing still
		public float MinimumZoom = 5f;
		/// orthographic size with the player moving at full input
		public float MaximumZoom = 5f;
		/// seconds the zoom takes to settle; 0 zooms at once
		public float ZoomSpeed = 0.4f;

		protected Camera _camera;
		protected CharacterBehavior _player;
		protected LevelLimits _levelBounds;
		protected float _currentZoom;

		protected float _shakeIntensity;
		protected float _shakeDuration;
		protected float _shakeDecay;
		protected Vector3 _shakeOffset = Vector3.zero;

		protected virtual void Start()
		{
			_camera = GetComponent<Camera>();
			_levelBounds = FindObjectOfType<LevelLimits>();
			_currentZoom = MinimumZoom;
			if (_camera != null)
			{
				_camera.orthographicSize = _currentZoom;
			}
		}

		protected virtual void LateUpdate()
		{
			// Last frame's shake is taken away before anything else moves the camera.
			transform.position -= _shakeOffset;
			_shakeOffset = Vector3.zero;

			if (_player == null)
			{
				_player = PersistentSingleton<GameManager>.Instance.Player;
			}

			Zoom();

			if (FollowsPlayer && _player != null)
			{
				Vector3 target = TargetPosition();
				target = ClampToLevel(target);
				transform.position = new Vector3(target.x, target.y, transform.position.z);
			}

			if (_shakeDuration > 0f)
			{
				Vector2 offset = Random.insideUnitCircle * _shakeIntensity;
				_shakeOffset = new Vector3(offset.x, offset.y, 0f);
				transform.position += _shakeOffset;
				_shakeIntensity *= _shakeDecay;
				_shakeDuration -= Time.deltaTime;
			}
		}

		/// <summary>
		/// The point the camera centres on: the player.
		/// </summary>
		protected virtual Vector3 TargetPosition()
		{
			return _player.transform.position;
		}

		protected virtual void Zoom()
		{
			float speedRatio = 0f;
			if (_player != null)
			{
				speedRatio = Mathf.Clamp01(Mathf.Abs(_player.BehaviorState.HorizontalMove));
			}
			float targetZoom = Mathf.Lerp(MinimumZoom, MaximumZoom, speedRatio);

			if (ZoomSpeed <= 0f)
			{
				_currentZoom = targetZoom;
			}
			else
			{
				_currentZoom = Mathf.Lerp(_currentZoom, targetZoom, Mathf.Clamp01(Time.deltaTime / ZoomSpeed));
			}

			if (_camera != null)
			{
				_camera.orthographicSize = _currentZoom;
			}
		}

		/// <summary>
		/// Keeps the view inside the level limits; a level narrower than the view is centred. An axis
		/// whose limits are equal is not limited.
		/// </summary>
		protected virtual Vector3 ClampToLevel(Vector3 position)
		{
			if (_levelBounds == null)
			{
				return position;
			}

			float halfHeight = _currentZoom;
			float halfWidth = _currentZoom * (_camera != null ? _camera.aspect : 16f / 9f);

			if (_levelBounds.RightLimit > _levelBounds.LeftLimit)
			{
				position.x = ClampAxis(position.x, _levelBounds.LeftLimit + halfWidth, _levelBounds.RightLimit - halfWidth);
			}
			if (_levelBounds.TopLimit > _levelBounds.BottomLimit)
			{
				position.y = ClampAxis(position.y, _levelBounds.BottomLimit + halfHeight, _levelBounds.TopLimit - halfHeight);
			}
			return position;
		}

		private static float ClampAxis(float value, float min, float max)
		{
			if (min > max)
			{
				return (min + max) / 2f;
			}
			return Mathf.Clamp(value, min, max);
		}

		/// <summary>
		/// Shakes the view: x is the intensity (units), y the duration (seconds), z the decay (the
		/// intensity is multiplied by it every frame; 1 keeps it). A zero duration stops a shake.
		/// </summary>
		public virtual void Shake(Vector3 shakeParameters)
		{
			_shakeIntensity = shakeParameters.x;
			_shakeDuration = shakeParameters.y;
			_shakeDecay = shakeParameters.z;
		}
	}
}
