// Not an Android type: the fragments of one activity (Android.App and support ones alike), for both fragment
// managers. A fragment named in a layout (<fragment android:name="..." />) is made here when the layout is read;
// a transaction's fragment when it is committed. OnActivityCreated, OnStart and OnResume follow once the activity
// has been created.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android
{
    internal interface IHostedFragment
    {
        int FragmentId { get; set; }
        string FragmentTag { get; set; }
        View FragmentView { get; }
        View CreateView(Activity activity, ViewGroup container);
        void ActivityCreated();
        void Destroy();
    }

    internal class HostedFragments
    {
        readonly Activity activity;
        readonly List<IHostedFragment> fragments = new List<IHostedFragment>();
        readonly List<IHostedFragment> waiting = new List<IHostedFragment>();
        readonly List<FragmentSteps> pending = new List<FragmentSteps>();

        internal HostedFragments(Activity activity)
        {
            this.activity = activity;
        }

        internal IEnumerable<IHostedFragment> All { get { return fragments; } }

        // A <fragment> element of a layout read for the activity: the fragment's view, which takes the element's place.
        internal static View Inflate(Context context, string className, int id, string tag, ViewGroup parent)
        {
            Activity activity = context as Activity;
            if (activity == null)
                throw new InvalidOperationException("A <fragment> needs an activity to hold it: " + className);
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(className, false, true))
                .FirstOrDefault(found => found != null);
            if (type == null)
                throw new InvalidOperationException("No fragment class " + className);
            IHostedFragment fragment = (IHostedFragment)Activator.CreateInstance(type);
            fragment.FragmentId = id;
            fragment.FragmentTag = tag;
            return activity.Fragments.Add(fragment, parent);
        }

        internal View Add(IHostedFragment fragment, ViewGroup container)
        {
            fragments.Add(fragment);
            View view = fragment.CreateView(activity, container);
            if (activity.Created)
                fragment.ActivityCreated();
            else
                waiting.Add(fragment);
            return view;
        }

        internal void Remove(IHostedFragment fragment)
        {
            if (!fragments.Remove(fragment))
                return;
            waiting.Remove(fragment);
            View view = fragment.FragmentView;
            ViewGroup parent = view == null ? null : view.Parent as ViewGroup;
            if (parent != null)
                parent.RemoveView(view);
            fragment.Destroy();
        }

        // A committed transaction runs on the UI queue after the current work, or when the code asks for it.
        internal void Commit(FragmentSteps steps)
        {
            pending.Add(steps);
            Android.App.Application.SynchronizationContext.Post(state => RunPending(), null);
        }

        internal bool RunPending()
        {
            List<FragmentSteps> run = pending.ToList();
            pending.Clear();
            foreach (FragmentSteps steps in run)
                steps.Run();
            return run.Count > 0;
        }

        internal void DispatchActivityCreated()
        {
            List<IHostedFragment> ready = waiting.ToList();
            waiting.Clear();
            foreach (IHostedFragment fragment in ready)
                fragment.ActivityCreated();
        }

        internal IHostedFragment FindById(int id)
        {
            return fragments.LastOrDefault(fragment => fragment.FragmentId == id);
        }

        internal IHostedFragment FindByTag(string tag)
        {
            return fragments.LastOrDefault(fragment => fragment.FragmentTag == tag);
        }

        // A transaction's step: the fragment goes into the container view with that id (replacing those there).
        internal void Put(IHostedFragment fragment, int containerViewId, string tag, bool replace)
        {
            ViewGroup container = activity.FindViewById<View>(containerViewId) as ViewGroup;
            if (container == null)
                throw new InvalidOperationException("No view found for id " + containerViewId + " for fragment " + fragment.GetType().Name);
            if (replace)
                foreach (IHostedFragment old in fragments.Where(old => old.FragmentId == containerViewId).ToList())
                    Remove(old);
            fragment.FragmentId = containerViewId;
            fragment.FragmentTag = tag;
            View view = Add(fragment, container);
            if (view != null)
                container.AddView(view);
        }
    }

    // The steps of a fragment transaction, run when it is committed.
    internal class FragmentSteps
    {
        readonly HostedFragments fragments;
        readonly List<Action> steps = new List<Action>();

        internal FragmentSteps(HostedFragments fragments)
        {
            this.fragments = fragments;
        }

        internal void Put(IHostedFragment fragment, int containerViewId, string tag, bool replace)
        {
            steps.Add(() => fragments.Put(fragment, containerViewId, tag, replace));
        }

        internal void Remove(IHostedFragment fragment)
        {
            steps.Add(() => fragments.Remove(fragment));
        }

        internal int Commit()
        {
            fragments.Commit(this);
            return 0;
        }

        internal void Run()
        {
            List<Action> run = steps.ToList();
            steps.Clear();
            foreach (Action step in run)
                step();
        }
    }
}
