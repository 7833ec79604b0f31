// Stand-in for the outside UI/state toolkit under its other name (DortadexTools): only the names the game
// uses through it, each pointing at the PofyTools implementation.
using System.Collections.Generic;
using UnityEngine;

namespace DortadexTools
{
	public interface ISubscribable : PofyTools.ISubscribable { }
	public interface IState : PofyTools.IState { }
	public abstract class StateObject<T> : PofyTools.StateObject<T>, IState { }

	public class StateableActor : PofyTools.StateableActor
	{
		/// <summary>The stack the subclass builds in InitializeStateStack becomes the actor's stack.</summary>
		protected new List<IState> _stateStack { set { base._stateStack = new List<PofyTools.IState>(value); } }
	}

	public class Panel : PofyTools.Panel { }
	public class ButtonView : PofyTools.ButtonView { }

	public class Range : PofyTools.Range
	{
		public Range(float min, float max) : base(min, max) { }
		public Range(float min, float max, float current) : base(min, max, current) { }
	}

	public static class RectTransformExtensions
	{
		/// <summary>Takes RectTransform so that, where both names are imported, it wins over the general one
		/// instead of clashing with it.</summary>
		public static void ClearChildren(this RectTransform transform) { PofyTools.Extensions.ClearChildren(transform); }
	}
}
