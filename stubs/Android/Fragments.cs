// Stand-in for Android.App fragments: Fragment, DialogFragment, FragmentManager and FragmentTransaction. Commits
// run at once (a commit made while another runs waits for it); fragments follow their activity's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Flags] public enum PopBackStackFlags { None = 0, Inclusive = 1 }
	public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

	public class Fragment : Java.Lang.Object
	{
		/// <summary>0 none, 1 created, 2 view and activity created, 3 started, 4 resumed.</summary>
		internal int State;
		internal bool FromLayout;
		public Fragment() { }
		protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Activity Activity { get; internal set; }
		public Context Context => Activity;
		public View View { get; internal set; }
		public Bundle Arguments { get; set; }
		public FragmentManager FragmentManager { get; internal set; }
		public int Id { get; internal set; }
		public string Tag { get; internal set; }
		public bool IsAdded { get; internal set; }
		public bool IsRemoving { get; internal set; }
		public bool IsVisible => IsAdded && View != null && View.Parent != null && View.Visibility == ViewStates.Visible;
		public bool HasOptionsMenu { get; private set; }
		public Resources Resources => (Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to Activity")).Resources;
		public void SetHasOptionsMenu(bool hasMenu) { HasOptionsMenu = hasMenu; Activity?.InvalidateOptionsMenu(); }
		public void StartActivity(Intent intent) => (Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to Activity")).StartActivity(intent);

		public virtual void OnAttach(Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnLowMemory() { }
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public override string ToString() => GetType().Name + "{id=0x" + Id.ToString("x") + (Tag == null ? "" : " " + Tag) + "}";
	}

	/// <summary>Its view goes into its Dialog, shown while the fragment is started.</summary>
	public class DialogFragment : Fragment
	{
		bool _dismissed, _destroyingView;
		bool _cancelable = true;
		public DialogFragment() { }
		protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Dialog Dialog { get; internal set; }
		public bool ShowsDialog { get; set; } = true;
		public bool Cancelable { get => _cancelable; set { _cancelable = value; Dialog?.SetCancelable(value); } }
		public DialogFragmentStyle Style { get; private set; }
		/// <summary>
		/// The theme argument is dropped and the stored style is never applied to the dialog in
		/// this stub, whereas Android uses both when it sets up the dialog.
		/// </summary>
		public void SetStyle(DialogFragmentStyle style, int theme) => Style = style;
		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
		public virtual void OnDismiss(IDialogInterface dialog) { if (!_destroyingView) Dismiss(); }
		public virtual void OnCancel(IDialogInterface dialog) { }

		public void Show(FragmentManager manager, string tag) { _dismissed = false; manager.BeginTransaction().Add(this, tag).Commit(); }
		public virtual void Dismiss()
		{
			if (_dismissed) return;
			_dismissed = true;
			if (Dialog != null && !_destroyingView) { _destroyingView = true; Dialog.Dismiss(); _destroyingView = false; }
			if (IsAdded) FragmentManager.BeginTransaction().Remove(this).Commit();
		}

		internal void MakeDialog(View view)
		{
			Dialog = OnCreateDialog(null);
			Dialog.SetCancelable(_cancelable);
			Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
			Dialog.CancelEvent += (s, e) => OnCancel(Dialog);
			if (view != null) Dialog.SetContentView(view);
		}
		internal void DestroyDialog() { _destroyingView = true; Dialog?.Dismiss(); Dialog = null; _destroyingView = false; }
	}

	public class FragmentManager : Java.Lang.Object
	{
		public interface IBackStackEntry : IJavaObject { int Id { get; } string Name { get; } }

		readonly Activity _activity;
		readonly List<Fragment> _added = new List<Fragment>();
		readonly List<Fragment> _active = new List<Fragment>();
		readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();
		readonly Queue<Action> _pending = new Queue<Action>();
		bool _executing;
		List<Fragment> _popped;
		internal int State;

		internal FragmentManager(Activity activity) { _activity = activity; }
		public event EventHandler BackStackChanged;
		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
		public Fragment FindFragmentById(int id) => _added.LastOrDefault(f => f.Id == id) ?? _active.LastOrDefault(f => f.Id == id);
		public Fragment FindFragmentByTag(string tag) => tag == null ? null : _added.LastOrDefault(f => f.Tag == tag) ?? _active.LastOrDefault(f => f.Tag == tag);
		public IList<Fragment> Fragments => _added.ToList();
		public int BackStackEntryCount => _backStack.Count;
		public IBackStackEntry GetBackStackEntryAt(int index) => _backStack[index];
		/// <summary>
		/// Always false here, because commits and pops run at once and leave nothing queued;
		/// Android's version runs queued transactions and returns true when it ran any.
		/// </summary>
		public bool ExecutePendingTransactions() => false;
		/// <summary>
		/// The pop runs at once here, or right after the transaction being executed; Android's
		/// PopBackStack only queues the pop for the main thread to run later.
		/// </summary>
		public void PopBackStack() => Run(() => PopState(null, -1, 0));
		public void PopBackStack(string name, PopBackStackFlags flags) => Run(() => PopState(name, -1, flags));
		public void PopBackStack(int id, PopBackStackFlags flags)
		{
			if (id < 0) throw new Java.Lang.IllegalArgumentException("Bad id: " + id);
			Run(() => PopState(null, id, flags));
		}
		public bool PopBackStackImmediate() { var popped = false; Run(() => popped = PopState(null, -1, 0)); return popped; }

		/// <summary>Runs now, or after the transaction being executed when called from inside one.</summary>
		internal void Run(Action action)
		{
			if (_executing) { _pending.Enqueue(action); return; }
			_executing = true;
			try { action(); while (_pending.Count > 0) _pending.Dequeue()(); }
			finally { _executing = false; _pending.Clear(); }
		}

		internal int Commit(FragmentTransaction tx)
		{
			var id = tx.OnBackStack ? _backStack.Count : -1;
			Run(() =>
			{
				tx.Execute();
				if (!tx.OnBackStack) return;
				tx.Id = _backStack.Count;
				_backStack.Add(tx);
				BackStackChanged?.Invoke(this, EventArgs.Empty);
			});
			return id;
		}

		bool PopState(string name, int id, PopBackStackFlags flags)
		{
			if (_backStack.Count == 0) return false;
			bool Match(int i) => name != null && name == _backStack[i].Name || id >= 0 && id == _backStack[i].Id;
			int index = _backStack.Count - 2;
			if (name != null || id >= 0 || (flags & PopBackStackFlags.Inclusive) != 0)
			{
				index = -1;
				if (name != null || id >= 0)
				{
					index = _backStack.Count - 1;
					while (index >= 0 && !Match(index)) index--;
					if (index < 0) return false;
					if ((flags & PopBackStackFlags.Inclusive) != 0) { index--; while (index >= 0 && Match(index)) index--; }
				}
			}
			if (index == _backStack.Count - 1) return false;
			// As in Android, the popped records move their fragments' states once, at the end: a fragment put
			// back and taken off again in the same pop gets no view.
			_popped = new List<Fragment>();
			for (int i = _backStack.Count - 1; i > index; i--)
			{
				var tx = _backStack[i];
				_backStack.RemoveAt(i);
				tx.Reverse();
			}
			var popped = _popped.Distinct().ToList();
			_popped = null;
			foreach (var f in popped.Where(f => !f.IsAdded)) MoveTo(f, 0);
			foreach (var f in popped.Where(f => f.IsAdded)) MoveTo(f, State);
			BackStackChanged?.Invoke(this, EventArgs.Empty);
			return true;
		}

		internal void AddFragment(Fragment f, int containerId, string tag)
		{
			if (f.IsAdded) throw new Java.Lang.IllegalStateException("Fragment already added: " + f);
			f.Id = containerId;
			if (tag != null) f.Tag = tag;
			f.IsAdded = true;
			f.IsRemoving = false;
			_added.Add(f);
			if (_popped != null) _popped.Add(f); else MoveTo(f, State);
			_activity.InvalidateOptionsMenu();
		}

		/// <summary>A fragment removed by a back-stack transaction stays created, to come back on pop.</summary>
		internal void RemoveFragment(Fragment f, bool keep)
		{
			if (!_added.Remove(f)) return;
			f.IsAdded = false;
			f.IsRemoving = true;
			if (_popped != null) _popped.Add(f); else MoveTo(f, keep ? 1 : 0);
			_activity.InvalidateOptionsMenu();
		}

		/// <summary>A &lt;fragment&gt; of a layout being inflated: created with its view at once.</summary>
		internal View AddFromLayout(Fragment f, int id, string tag, ViewGroup parent)
		{
			f.FromLayout = true;
			f.Id = id; f.Tag = tag; f.IsAdded = true;
			_added.Add(f);
			MoveTo(f, 1);
			CreateView(f, parent);
			if (State > 1) MoveTo(f, State);
			return f.View;
		}

		internal void Dispatch(int state) => Run(() =>
		{
			State = state;
			foreach (var f in (state == 0 ? _active : _added).ToList()) MoveTo(f, state);
		});

		void CreateView(Fragment f, ViewGroup layoutParent)
		{
			if (f.View != null) return;
			var inflater = _activity.LayoutInflater;
			if (f is DialogFragment df && df.ShowsDialog)
			{
				df.MakeDialog(null);
				f.View = f.OnCreateView(inflater, null, null);
				if (f.View != null) df.Dialog.SetContentView(f.View);
			}
			else if (f.FromLayout) f.View = f.OnCreateView(inflater, layoutParent, null);
			else
			{
				ViewGroup container = null;
				if (f.Id != 0 && f.Id != View.NoId)
					container = _activity.FindViewById(f.Id) as ViewGroup
						?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + f.Id.ToString("x") + " (" + ResourceTable.NameOf(f.Id) + ") for fragment " + f);
				f.View = f.OnCreateView(inflater, container, null);
				if (f.View != null) container?.AddView(f.View);
			}
			if (f.View != null) f.OnViewCreated(f.View, null);
		}

		void MoveTo(Fragment f, int target)
		{
			while (f.State < target)
				switch (f.State)
				{
					case 0:
						f.Activity = _activity; f.FragmentManager = this;
						if (!_active.Contains(f)) _active.Add(f);
						f.OnAttach(_activity); f.OnCreate(null); f.State = 1;
						break;
					case 1: CreateView(f, null); f.OnActivityCreated(null); f.State = 2; break;
					case 2: f.OnStart(); (f as DialogFragment)?.Dialog?.Show(); f.State = 3; break;
					default: f.OnResume(); f.State = 4; break;
				}
			while (f.State > target)
				switch (f.State)
				{
					case 4: f.OnPause(); f.State = 3; break;
					case 3: f.OnStop(); (f as DialogFragment)?.Dialog?.Hide(); f.State = 2; break;
					case 2:
						f.OnDestroyView();
						(f.View?.Parent as ViewGroup)?.RemoveView(f.View);
						(f as DialogFragment)?.DestroyDialog();
						f.View = null; f.State = 1;
						break;
					default:
						f.OnDestroy(); f.OnDetach();
						f.Activity = null; f.FragmentManager = null; f.State = 0;
						_active.Remove(f); _added.Remove(f); f.IsAdded = false;
						break;
				}
		}

		/// <summary>
		/// Each fragment writes into a fresh bundle that is then dropped, and outState is never
		/// filled, so nothing comes back: every lifecycle call in this stub passes null for
		/// savedInstanceState, unlike Android, which hands saved state back after recreation.
		/// </summary>
		internal void SaveState(Bundle outState) { foreach (var f in _active.ToList()) f.OnSaveInstanceState(new Bundle()); }
		internal void LowMemory() { foreach (var f in _active.ToList()) f.OnLowMemory(); }
		internal void CreateOptionsMenu(IMenu menu, MenuInflater inflater) { foreach (var f in _added.Where(f => f.HasOptionsMenu && f.State >= 2).ToList()) f.OnCreateOptionsMenu(menu, inflater); }
		internal bool OptionsItemSelected(IMenuItem item) => _added.Where(f => f.HasOptionsMenu && f.State >= 2).ToList().Any(f => f.OnOptionsItemSelected(item));
	}

	public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
	{
		enum Op { Add, Remove, Replace }
		readonly FragmentManager _fm;
		readonly List<(Op Op, Fragment Fragment, int Container, string Tag)> _ops = new List<(Op, Fragment, int, string)>();
		readonly List<(bool Added, Fragment Fragment)> _done = new List<(bool, Fragment)>();
		bool _committed;
		internal FragmentTransaction(FragmentManager fm) { _fm = fm; }
		public int Id { get; internal set; } = -1;
		public string Name { get; private set; }
		internal bool OnBackStack { get; private set; }

		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
		public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { _ops.Add((Op.Add, fragment, containerViewId, tag)); return this; }
		public FragmentTransaction Remove(Fragment fragment) { _ops.Add((Op.Remove, fragment, 0, null)); return this; }
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { _ops.Add((Op.Replace, fragment, containerViewId, tag)); return this; }
		public FragmentTransaction AddToBackStack(string name) { OnBackStack = true; Name = name; return this; }
		/// <summary>
		/// The animation ids are ignored and nothing animates, unlike Android, which plays them
		/// when the transaction runs.
		/// </summary>
		public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
		public int Commit()
		{
			if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
			_committed = true;
			return _fm.Commit(this);
		}
		/// <summary>
		/// This stub never checks for saved state, so Commit never fails for state loss; in
		/// Android, commit after the activity has saved its state throws IllegalStateException, and
		/// this variant is the one that allows it.
		/// </summary>
		public int CommitAllowingStateLoss() => Commit();

		internal void Execute()
		{
			foreach (var (op, f, container, tag) in _ops)
			{
				if (op != Op.Add)
					foreach (var old in (op == Op.Remove ? new[] { f } : _fm.Fragments.Where(g => g.Id == container).ToArray()).Where(g => g.IsAdded))
					{
						_fm.RemoveFragment(old, OnBackStack);
						_done.Add((false, old));
					}
				if (op == Op.Remove) continue;
				_fm.AddFragment(f, container, tag);
				_done.Add((true, f));
			}
		}

		internal void Reverse()
		{
			for (int i = _done.Count - 1; i >= 0; i--)
				if (_done[i].Added) _fm.RemoveFragment(_done[i].Fragment, false);
				else _fm.AddFragment(_done[i].Fragment, _done[i].Fragment.Id, null);
		}
	}
}
