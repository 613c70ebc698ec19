/*
 * Simulates a shark moved each frame by Step, which SharkManager calls. The shark steers a
 * CharacterController toward a single target point, accelerating or braking by distance and
 * turning with a slerp. Outside events it patrols waypoints, or hunts the player while the player
 * is below y = 0. After a timer it starts an event: it seeks the nearest construction at ground
 * height, then shakes the camera and vibrates until its destroy timer runs out and the
 * construction is removed. A raft-hunt mode, started by RaftManager, takes priority over all of
 * this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using DG.Tweening;
using Spreadsheets.Stepables;
using Survival.Ai.Enemy;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Survival.Ai.Shark {
    public class Shark : MonoBehaviour {
    	[SerializeField] Other.SharkWaypoints _area;
    	/// <summary>
    	/// Index into _area, advanced modulo _area.Length by NextPoint.
    	/// </summary>
    	[SerializeField] int _currentWaypoint;
    	/// <summary>
    	/// Serves as the initial speed in Start. After that, ForceMove overwrites it with 4 and
    	/// SlowMove with 1.
    	/// </summary>
    	[SerializeField] float _speedMax = 3;
    	/// <summary>
    	/// Acceleration is _moveSpeed * _forceSpeed per second. With the defaults that is 0.013, so
    	/// going from 0 to the forced cap of 4 takes about 308 s.
    	/// </summary>
    	[SerializeField] float _moveSpeed = 0.01f;
    	/// <summary>
    	/// Deceleration per second inside the stop radius. The default 0.1 brings a speed of 1 down
    	/// to 0 in 10 s.
    	/// </summary>
    	[SerializeField] float _stopSpeed = 0.1f;
    	[SerializeField] float _forceSpeed = 1.3f;
    	[SerializeField] float _turnSpeed = 6;
    
    	[SerializeField] CharacterController _character;
    	Vector3 _target;
    
    	[Inject] Survival.Views.Movement _player;
    	
    	/// <summary>
    	/// Bite damage. It is halved by integer division while _bites is zero (see RefreshRates).
    	/// </summary>
    	[SerializeField] int _rate;
    	
    	[SerializeField] Vector3 _offsetPosition;
    	[SerializeField] Vector3 _offsetRotation;
    
    	[SerializeField] GameObject _body;
    
    	/// <summary>
    	/// Set by EventStart once the shark has stopped at its event target; from then on the
    	/// destroy timer counts down.
    	/// </summary>
    	bool _action;
    	/// <summary>
    	/// Raised by Step when the event timer passes, and cleared only by EndEvent.
    	/// </summary>
    	bool _event;
    	
    	[SerializeField] float _eventTime;
    	/// <summary>
    	/// Absolute Time.time after which Step raises an event.
    	/// </summary>
    	float _delay;
    	float _actualSpeed;
    	
    	[SerializeField] float _firstEventTime = 420;
    
    	[SerializeField] LayerMask _layer;

    	Survival.Signals.Damage _damage;
    	Survival.Signals.DamageOnZombieRaft _damageOnZombieRaft;
    	Survival.Signals.DamageWithPosition _damageWithPosition;
    	Survival.Signals.Pause _onPause;
    	
    	Markers.Signals.ListenMarker _listenMarker;
    	Markers.Signals.UnlistenMarker _unlistenMarker;
    
    	Setting.Models.GameSettings _settings;
    	
    	Survival.Controllers.PlayerManager _playerManager;
    	Quests.TutorialManager _tutorialManager;
    	
    	Statistics.StatisticsManager _statistics;
    	Statistics.Signals.StatisticEvent _statisticEvent;
    	Statistics.Signals.StatisticsInc _statisticsInc;
    
    	Survival.Signals.EventMessage _eventMessage;
    	
    	Construct.Model.Builder _builder;
    
    	[SerializeField] AudioSource _audioSource;
    	[SerializeField] AudioClip _soundEnter;
    	[SerializeField] AudioClip _soundDestroy;
    	[SerializeField] GameObject _circles;
        [SerializeField] private float _destroyTime;
    
    	Markers.Models.Marker _sharkMarker;
    
    	Vector3 _moveDirection;
    	
    	float _huntTime;
    	float _nextTime;
    	float _vibrateTime;
    	/// <summary>
    	/// Seconds between vibrations during an event attack.
    	/// </summary>
    	float _vibrateDelay = 4;
    	
    	bool _isPause;
    	/// <summary>
    	/// Counts down during the attack phase. Step calls EndEvent once it reaches zero or below.
    	/// </summary>
    	float _destroyTimer;
    	
    	/// <summary>
    	/// Statistic whose change ends new-player protection.
    	/// </summary>
    	const string _eventName = "craft.item.WoodenSpear";
    	
    	float _stopDistance;
        private bool _isNewPlayer;
        /// <summary>
        /// Seconds left until _delay, saved on pause and added back on resume.
        /// </summary>
        private float _timerStoped;

        private int _currentRate;
    	/// <summary>
    	/// Bite count from save data; zero selects the halved rate.
    	/// </summary>
    	private int _bites;

    	Survival.Signals.EnemyCreate _onEnemyCreate;
    	Survival.Signals.EnemyDestroy _onEnemyDestroy;
    	BaseEnemyManager _enemyManager;

    	public bool IsPaused 
    	{
    		get 
    		{
    			return _isPause;	
    		}
    	}
    
    	[Inject]
    	void Init(Survival.Signals.Damage damage, 
                    Survival.Signals.DamageOnZombieRaft damageOnZombieRaft, 
                    Survival.Signals.DamageWithPosition damageWithPosition,
                    Survival.Signals.Pause onPause,
    				Markers.Signals.ListenMarker listenMarker,
    				Markers.Signals.UnlistenMarker unlistenMarker,
    				Setting.Models.GameSettings settings,
                    Survival.Controllers.PlayerManager playerManager,
                    Quests.TutorialManager tutorialManager,
    				Statistics.StatisticsManager statistics, 
    				Statistics.Signals.StatisticEvent statisticEvent, 
    				Statistics.Signals.StatisticsInc statisticsInc,
    				Survival.Signals.EventMessage eventMessage,
    				Construct.Model.Builder builder,
    				Survival.Signals.EnemyCreate onEnemyCreate,
    				Survival.Signals.EnemyDestroy onEnemyDestroy) 
    	{
            _damage = damage;
            _damageOnZombieRaft = damageOnZombieRaft;
            _damageWithPosition = damageWithPosition;
    		_onPause = onPause;
    		_listenMarker = listenMarker;
    		_unlistenMarker = unlistenMarker;
    		_settings = settings;
            _playerManager = playerManager;
            _tutorialManager = tutorialManager;
    		_statistics = statistics;
    		_statisticEvent = statisticEvent;
    		_statisticsInc = statisticsInc;
    		_eventMessage = eventMessage;
    		_builder = builder;
            _onEnemyCreate = onEnemyCreate;
    		_onEnemyDestroy = onEnemyDestroy;
    	}

    	void Start() 
    	{
    	    // This manager is the object sent with enemy create and destroy signals during events.
    	    _enemyManager = new ManagerShark();
    	    _enemyManager.SetObj(gameObject, "shark_icon");
    		_sharkAnimator = GetComponent<Animator>();
    		_cameraAnimator = Camera.main.GetComponent<Animator>();
    		
    		// Teleports the shark onto a random waypoint and targets it there. Speed then starts
    		// at the serialized maximum.
    		RandomPoint();
    		_actualSpeed = _speedMax;
    		
    		// Pausing stores the time left before the event, and resuming rebuilds _delay from it.
    		// Example: 30 s left at pause still leaves 30 s after resume, however long the pause
    		// lasted.
    		_onPause.Listen((b) => {
    			_isPause = b;
    			if(_isPause) 
    			{
    				_audioSource.Pause();
    
    				SetScreenAnim(false);	
    				_timerStoped = _delay - Time.time;
    			}
    			else 
    			{
    				_audioSource.UnPause();
    				// Camera shaking resumes only if an event was already running.
    				if(_event) 
    					SetScreenAnim(true);	
    
    				_delay = Time.time + _timerStoped;
    			}
    		});

            // With no player record, or with the tutorial done, the event timer starts now.
            // Otherwise new-player handling decides.
            if (_playerManager.GetPlayerJson() == null || _playerManager.GetPlayerJson().IsDoneTutorial)
            {
                _isNewPlayer = false;
                _delay = Time.time + _eventTime;
            }
            else
            {
                SetNewPlayer();
            }
    	}

    	public void SetNewPlayer() 
    	{
    		Statistics.Models.StatisticEntry entry = _statistics.GetLocalEntry(_eventName);
    		// Protection applies only if the tracked item has never been recorded. While
    		// _isNewPlayer is true, Step neither raises events nor hunts the player.
    		if(entry == null || entry.Total == 0) 
    		{
    			_statistics.Listen(_eventName);
    			_statisticEvent.Listen(OnStatisticEvent);
    			_isNewPlayer = true;
    		}
    	}

    	void OnStatisticEvent(string uid, Statistics.Models.StatisticEntry entry) 
    	{
    		if(uid == _eventName) 
    		{
    			_isNewPlayer = false;
    			_statistics.Unlisten(_eventName);
    			_statisticEvent.Unlisten(OnStatisticEvent);
    		}
    	}

    	/// <summary>
    	/// Lifts protection and stores _eventTime as the remaining time. That value reaches _delay
    	/// only through the resume branch of the pause listener.
    	/// </summary>
    	public void StartEvent() 
    	{
    		_isNewPlayer = false;
    		_timerStoped = _eventTime;
    	}

    	void OnTutorial() {
    		StartEvent();
    	}
        
    	/// <summary>
    	/// Movement and turning run first, toward the target set on the previous frame; the mode
    	/// logic then sets a new target. Raft hunting returns early, so it suspends both player
    	/// hunting and event handling, but the event flag can still be raised before the return.
    	/// </summary>
    	public void Step()
    	{
    		Move();	
    		Turn();
    		
    		if(_sharkMarker != null)
    			_sharkMarker.Position = transform.position;
    		
    		if(!_isNewPlayer && Time.time > _delay) 
    		{
    			_event = true;
    		}
    
    		if (_huntForZombieRaft)
    		{
    		   HuntForZombieRaft();
    		    return;
    		}
    		
    		if(!_event) 
    		{
                // Player height below zero selects hunting. The body tilt and the Attack animator
                // flag switch along with the mode.
                if (_player.transform.position.y < 0 && !_isNewPlayer)
    			{
    			    _body.transform.eulerAngles = new Vector3(_body.transform.eulerAngles.x,
    			        _body.transform.eulerAngles.y, -33);
                    _sharkAnimator.SetBool("Attack", true);
    			    Hunt();	
    			} 
    			else 
    			{
    			    _body.transform.eulerAngles = new Vector3(_body.transform.eulerAngles.x,
    			        _body.transform.eulerAngles.y, -7);
                    _sharkAnimator.SetBool("Attack", false);
                    Patrol();
    			}
    		} 
    		else 
    		{
    			// Event keeps searching until it holds a target and the shark has stopped there.
    			// EventStart then sets _action, so this branch runs in the same frame.
    			if(!_action)
    				Event();
    			
    			if(_action) 
    			{
    				if(_destroyTimer <= 0) 
    				{
    					EndEvent();
    				} 
    				else 
    				{
    					// Example: with _vibrateDelay 4 over a 10 s attack, vibration fires at
    					// roughly 0, 4 and 8 s.
    					if(_vibrateTime < Time.time) 
    					{
    						_settings.HandleVibration();
    						_vibrateTime = Time.time + _vibrateDelay;
    					}
    					_destroyTimer -= Time.deltaTime;
    				}
    			}
    		}
    	}
    	
    	/// <summary>
    	/// Chases the player with a squared stop distance of 2.4, about 1.55 units. A bite needs
    	/// the shark fully stopped, within that range, and more than 2 s past the last bite. Each
    	/// bite fires both damage signals with the current rate.
    	/// </summary>
    	void Hunt()
    	{
            ForceMove();
            Target(_player.transform.position, 2.4f);

    		// The Clamp in Move makes braking land on exactly 0.
    		if(_actualSpeed == 0)
    		{
    			if(_moveDirection.sqrMagnitude < 2.4f)
    			{
    				if(Time.time - _huntTime > 2)
    				{
    					RefreshRates();
    					_huntTime = Time.time;
    					_damage.Fire("Shark", _currentRate);
                        _damageWithPosition.Fire("Shark", _currentRate, transform.position);
    				}
    			}
    		}
    	}
        
        bool _huntForZombieRaft;
        private Vector3 _raftPosition;
        private Animator _cameraAnimator;
        private Animator _sharkAnimator;

        /// <summary>
        /// Unlike Hunt, this mode bites once speed is below 0.2 and squared distance below 1. It
        /// retargets the raft only while out of bite range. The raft position used is the one
        /// captured when the hunt started.
        /// </summary>
        private void HuntForZombieRaft()
        {
            ForceMove();

            if (Math.Abs(_actualSpeed) < 0.2f && _moveDirection.sqrMagnitude < 1f)
            {
                if (Time.time - _huntTime > 2)
                {
                    RefreshRates();
                    _huntTime = Time.time;
                    _damageOnZombieRaft.Fire("Shark", _currentRate);
                }
            }
            else
            {
                Target(_raftPosition, 1);
            }
        }

        /// <summary>
        /// Called by RaftManager when the raft arrives; the shark takes the attack pose.
        /// </summary>
        public void StartHuntForZombieRaft(Vector3 positionRaft)
        {
            _body.transform.eulerAngles = new Vector3(_body.transform.eulerAngles.x,
                _body.transform.eulerAngles.y, -25);
            _sharkAnimator.SetBool("Attack", true);
            _raftPosition = positionRaft;
            _huntForZombieRaft = true;
        }

        public void StopHuntForZombieRaft()
        {
            _body.transform.eulerAngles = new Vector3(_body.transform.eulerAngles.x,
                _body.transform.eulerAngles.y, -7);
            _sharkAnimator.SetBool("Attack", false);
            _huntForZombieRaft = false;
        }
    	
    	/// <summary>
    	/// Removes any event marker, caps speed at 1, and moves on once within squared distance 10
    	/// (about 3.16 units). The target therefore switches before the braking radius of 1 is
    	/// reached.
    	/// </summary>
    	void Patrol() {
    		DestroyMarker();
    		SlowMove();
    		
    		if(_moveDirection.sqrMagnitude <= 10)
    			NextPoint();
    	}
    
    	Construct.Model.ConstructionInstance _currentElement;
    	
    	/// <summary>
    	/// Clearing _currentElement first means EndEvent removes no construction.
    	/// </summary>
    	public void ApplyDamage() {
    		_currentElement = null;		
    		EndEvent();
    	}
    	
    	/// <summary>
    	/// Forces an event now. It sets the timer to _destroyTime, zeroes _delay so Step raises
    	/// _event, lifts protection, and starts the target search at once.
    	/// </summary>
    	public void OnEvent() {
    		_destroyTimer = _destroyTime;
    		_delay = 0;
    		_isNewPlayer = false;
    		Event();
    	}
    
    	/// <summary>
    	/// Works in two phases. Without a target, it takes the nearest collider on _layer within
    	/// 200 units whose y is exactly 0, and heads there with a squared stop distance of 10. If
    	/// nothing qualifies, Step retries next frame. With a target, it waits for speed 0 and then
    	/// starts the attack.
    	/// </summary>
    	void Event() 
    	{
    		if(_currentElement == null) 
    		{
    			Collider[] hits = Physics.OverlapSphere(transform.position, 200, _layer);
    			if(hits.Length > 0) 
    			{
    				// Exact float comparison: only constructions placed precisely at height 0
    				// qualify.
    				List<Collider> list = hits.ToList().FindAll((f) => f.transform.position.y == 0);
    				IOrderedEnumerable<Collider> sorted = list.OrderBy(f => Vector3.Distance(f.transform.position, transform.position));
    				Collider collider = sorted.FirstOrDefault();
    
    				if(collider != null)
    				{
    					_currentElement = collider.GetComponent<Construct.Model.ConstructionInstance>();
    					Target(collider.transform.position, 10);
    					ForceMove();
    				}
    			}
    		} 
    		else 
    		{
    			if(!_action)
    				if(_actualSpeed == 0)
    					EventStart();
    		}
    	}
    
    	/// <summary>
    	/// Starts the attack pose, looping sound, marker and camera shake. The first-ever event,
    	/// with no shark.event statistic yet, sets the timer to 1E+08 s, so that attack lasts until
    	/// ApplyDamage or OnEvent; later events use _destroyTime.
    	/// </summary>
    	void EventStart() 
    	{
    	    _body.transform.eulerAngles = new Vector3(_body.transform.eulerAngles.x, _body.transform.eulerAngles.y, -32);
        
    	    _sharkAnimator.SetBool("Attack", true);
            _action = true;
    		
    		_audioSource.clip = _soundEnter;
    		_audioSource.loop = true;
    		_audioSource.Play();
    		
    		// SetMarker creates the marker only once, and Step keeps its position in sync.
    		SetMarker();
    		SetScreenAnim(true);
    
    		Statistics.Models.StatisticEntry entry = _statistics.GetEntry("shark.event");
    		
    		if(entry == null || entry.Total == 0) 
    		{
    			_statisticsInc.Fire("shark.event");
    			_destroyTimer = 1E+08f;
    			_eventMessage.Fire("SharkAttack", Survival.Windows.EventMessageType.Start);	
			    _onEnemyCreate.Fire(_enemyManager);
    		} 
    		else 
    		{
    			_statisticsInc.Fire("shark.event");
    			_eventMessage.Fire("SharkAttack", Survival.Windows.EventMessageType.Start);
    			_onEnemyCreate.Fire(_enemyManager);
    			_destroyTimer = _destroyTime;
    		}

    	}
    
    	/// <summary>
    	/// Runs when the destroy timer expires or ApplyDamage is called. The construction is
    	/// removed only if _currentElement is still set. The next event is due _eventTime seconds
    	/// from now.
    	/// </summary>
    	void EndEvent() 
    	{
    	    _body.transform.eulerAngles = new Vector3(_body.transform.eulerAngles.x, _body.transform.eulerAngles.y, -7);
    	    
    	    _sharkAnimator.SetBool("Attack", false); 
    		_audioSource.loop = false;
    		_audioSource.PlayOneShot(_soundDestroy);
    		
    		_eventMessage.Fire("SharkAttack", Survival.Windows.EventMessageType.Finish);	
            _onEnemyDestroy.Fire(_enemyManager);
    
    		if(_currentElement != null) 
    		{
    			_builder.RemoveObject(_currentElement.Uid);
    			_currentElement = null;
    			_statisticsInc.Fire("shark.destroyBuild");
    			_eventMessage.Fire("SharkDestroy", Survival.Windows.EventMessageType.Timer);	
    		}
    	
    		_delay = Time.time + _eventTime;
    		
    		_event = false;
    		_action = false;
    
    		// NextPoint replaces the event target and resets the stop distance to 1.
    		NextPoint();
    		SlowMove();
    		
    		SetScreenAnim(false);
    	}
    	
    	void OnTriggerEnter(Collider other) 
    	{
    		D.Plain(other.name).Red.Log();
    	}
    	
    	void OnCollisionEnter(Collision other) 
    	{
    		D.Plain(other.collider.name).Red.Log();
    	}
    	
    	void SetScreenAnim(bool cond) 
    	{
    		_cameraAnimator.SetBool("Shaking", cond);
    	}
    	
    	void SetMarker() 
    	{
    		if(_sharkMarker == null) 
    		{
    			_sharkMarker = new Markers.Models.Marker("shark", "fin_quest", transform.position, 0.1f, Color.red, Color.red, false, true);
    			_listenMarker.Fire(_sharkMarker);
    		}
    	}
    	
    	void DestroyMarker() 
    	{
    		if(_sharkMarker != null) 
    		{
    			_unlistenMarker.Fire(_sharkMarker);
    			_sharkMarker = null;
    		}
    		
    		_circles.SetActive(false);
    	}
    	
    	public void Load(Save.Models.SharkJson json) 
    	{
    		_bites = json.BitesCount;
    	}
    	
    	void RefreshRates() 
    	{
    		// Integer division: with _rate 15 and no recorded bites, the rate is 7.
    		_currentRate = _bites == 0 ? _rate / 2 : _rate;
    	}
    
    	/// <summary>
    	/// Flattens the target to y = 0. stopDistance is compared with squared distance, so 10
    	/// means about 3.16 units.
    	/// </summary>
    	void Target(Vector3 target, float stopDistance) {
    		target.y = 0;
    		_target = target;
    		_stopDistance = stopDistance;
    	}
    
    	void Move()
    	{
    		// The direction keeps the shark's own height, so the squared distance includes the
    		// vertical gap to y = 0.
    		_moveDirection = _target - transform.position;
    
    		if(_moveDirection.sqrMagnitude <= _stopDistance) 
    		{
    			// Example: at 60 fps with _stopSpeed 0.1, speed drops by about 0.0017 per frame.
    			_actualSpeed -= _stopSpeed*Time.deltaTime;
    			_actualSpeed = Mathf.Clamp(_actualSpeed, 0, _speedMax);
    		} 
    		else 
    		{
    			_actualSpeed += _moveSpeed*_forceSpeed*Time.deltaTime;
    			_actualSpeed = Mathf.Clamp(_actualSpeed, 0, _speedMax);
    		}
    
    		Vector3 move = _moveDirection.normalized;
    		move.y = 0;
    		// Motion is horizontal only, since the y component is zeroed before Move.
    		_character.Move(move*_actualSpeed*Time.deltaTime);
    
    		_circles.transform.LookAt(_player.transform);
    	}
    
    	void ForceMove() 
    	{
    		// Changing the cap leaves _actualSpeed as it is. When the cap drops, Move's clamp
    		// lowers the speed on the next frame.
    		_speedMax = 4;
    	}
    
    	void SlowMove() 
    	{
    		_speedMax = 1;
    	}
    
    	void Turn()
    	{
    		Quaternion move = Quaternion.LookRotation(_target - transform.position);
    		transform.rotation = Quaternion.Slerp(transform.rotation, move, Time.deltaTime*_turnSpeed);
    	}
    
    	public void CreateNewWaypoints(float radius) 
    	{
    		_area.SetSizeArea(radius);
    	}
    	
    	public int CurrentWaypoint {
    		get {
    			return _currentWaypoint;
    		}
    		set {
    			_currentWaypoint = value;
    		}
    	}
    
    	void NextPoint() {
    		// Wraps around: with 5 waypoints, index 4 goes to 0.
    		_currentWaypoint = (_currentWaypoint+1) % _area.Length;
    		Target(_area.GetPoint(_currentWaypoint), 1f);
    	}
    
    	void RandomPoint() {
    		// Integer Random.Range excludes its maximum, giving an index from 0 to _area.Length -
    		// 1.
    		_currentWaypoint = Random.Range(0, _area.Length) % _area.Length;
    		Target(_area.GetPoint(_currentWaypoint), 1f);	
    		// Places the shark directly on the waypoint instead of moving it through the
    		// CharacterController.
    		transform.position = _target;
    	}
    
    	void OnDrawGizmos() 
    	{
    		Gizmos.DrawSphere(_target,0.5f);	
    	}
    }
}
