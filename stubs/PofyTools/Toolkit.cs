// Stand-in for the outside UI/state toolkit (PofyTools): a MonoBehaviour with a stack of states run from
// its Update, LateUpdate and FixedUpdate, the state objects it runs, and the subscribe contract.
using System.Collections.Generic;
using UnityEngine;

namespace PofyTools
{
	public interface ISubscribable
	{
		bool Subscribe();
		bool Unsubscribe();
		bool isSubscribed { get; }
	}

	public interface IState
	{
		bool hasUpdate { get; }
		void EnterState();
		bool UpdateState();
		bool LateUpdateState();
		bool FixedUpdateState();
		void ExitState();
	}

	/// <summary>A state run on a StateableActor. The per-frame calls run only when _hasUpdate is set; returning
	/// true from one of them finishes the state (it is removed and exited).</summary>
	public abstract class StateObject<T> : IState
	{
		protected T _controlledObject;
		protected bool _hasUpdate;

		public bool hasUpdate { get { return _hasUpdate; } }
		public virtual void InitializeState() { }
		public virtual void EnterState() { }
		public virtual bool UpdateState() { return false; }
		public virtual bool LateUpdateState() { return false; }
		public virtual bool FixedUpdateState() { return false; }
		public virtual void ExitState() { }
	}

	/// <summary>Awake initializes (builds the stack and the states; Start does it if an override of Awake did not),
	/// Start subscribes, OnDestroy unsubscribes. States on the stack run bottom to top each Update/LateUpdate/
	/// FixedUpdate.</summary>
	public class StateableActor : MonoBehaviour, ISubscribable
	{
		protected List<IState> _stateStack;
		bool _isInitialized, _isSubscribed;

		public bool isSubscribed { get { return _isSubscribed; } }

		protected virtual void Awake() { Initialize(); }
		protected virtual void Start()
		{
			Initialize();
			Subscribe();
		}
		protected virtual void Update() { RunStates(0); }
		protected virtual void LateUpdate() { RunStates(1); }
		protected virtual void FixedUpdate() { RunStates(2); }
		protected virtual void OnDestroy() { Unsubscribe(); }

		/// <summary>Runs once: false when already initialized.</summary>
		public virtual bool Initialize()
		{
			if (_isInitialized) return false;
			_isInitialized = true;
			InitializeStateStack();
			ConstructAvailableStates();
			return true;
		}

		public virtual void ConstructAvailableStates() { }
		public virtual void InitializeStateStack() { _stateStack = new List<IState>(); }

		public virtual bool Subscribe()
		{
			if (_isSubscribed) return false;
			_isSubscribed = true;
			return true;
		}

		public virtual bool Unsubscribe()
		{
			if (!_isSubscribed) return false;
			_isSubscribed = false;
			return true;
		}

		/// <summary>Pushes the state and enters it; a state already on the stack is left as it is.</summary>
		public void AddState(IState state)
		{
			if (_stateStack.Contains(state)) return;
			_stateStack.Add(state);
			state.EnterState();
		}

		/// <summary>Removes and exits the state if it is on the stack.</summary>
		public void RemoveState(IState state)
		{
			if (_stateStack.Remove(state)) state.ExitState();
		}

		/// <summary>Exits every state on the stack (top first), then pushes and enters this one.</summary>
		public void SetToState(IState state)
		{
			while (_stateStack.Count > 0)
			{
				IState old = _stateStack[_stateStack.Count - 1];
				_stateStack.RemoveAt(_stateStack.Count - 1);
				old.ExitState();
			}
			AddState(state);
		}

		void RunStates(int pass)
		{
			if (_stateStack == null || _stateStack.Count == 0) return;
			foreach (IState state in _stateStack.ToArray())
			{
				if (!state.hasUpdate || !_stateStack.Contains(state)) continue;
				bool done = pass == 0 ? state.UpdateState() : pass == 1 ? state.LateUpdateState() : state.FixedUpdateState();
				if (done) RemoveState(state);
			}
		}
	}
}
