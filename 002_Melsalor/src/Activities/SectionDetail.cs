/*
 * Shows one section's tasks, aims and barriers in a single list and lets the user open, add,
 * delete and reorder them. The section id comes in through the intent that Start builds;
 * InitSelection loads the section, and the three lazily cached, section-filtered collections feed
 * DetailLayout, which the ViewManager's adapter displays. List clicks and view-creator events call
 * the editor activities or change entries and save them, and DataBind then rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Support.Design.Widget;

using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.SectionUI;

using Ixvirio.Model;

using Aim = Ixvirio.Model.Aim;
using Barrier = Ixvirio.Model.Barrier;
using Task = Ixvirio.Model.Task;

using ActivityFlags = Android.Content.ActivityFlags;
using LinearLayout = Android.Widget.LinearLayout;

namespace Melsalor.Activities
{
	[Activity(Label = "Melsalor", Icon="@drawable/Icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public class SectionDetail : BaseActivity
	{		
		private const string INTENT_ID = "SectionId";
		
		private ViewManager<BaseEntry, BaseEntry> viewManager;
		private IEnumerable<Aim> _Aims;
		public IEnumerable<Aim> Aims
		{
			get
			{
				// The query filters by _Selected, so InitSelection must have set it before the
				// first read; the result stays cached until OnResume clears it.
				if (_Aims == null)
					_Aims = Core.Context.Aim.Load().Where (x => x.Section.Id == _Selected.Id && !x.Deleted).OrderBy (x => x.Title);
				return _Aims;
			}
		}
		
		private IEnumerable<Barrier> _Barriers;		
		public IEnumerable<Barrier> Barriers
		{
			get
			{
				if (_Barriers == null)
					_Barriers = Core.Context.Barrier.Load().Where (x => x.Section.Id == _Selected.Id && !x.Deleted).OrderBy (x => x.Text);
				return _Barriers;
			}
		}
		
		private IEnumerable<Task> _Tasks;
		public IEnumerable<Task> Tasks
		{
			get
			{
				// Tasks marked IsInUse are left out along with deleted ones, and the rest follow
				// their Sort value rather than their title.
				if (_Tasks == null)
					_Tasks = Core.Context.Task.Load().Where (x => x.Section.Id == _Selected.Id && !x.IsInUse && !x.Deleted).OrderBy (x => x.Sort);
				return _Tasks;
			}
		}		
		
		private Section _Selected;
		private ListView listView;
		
		public IEnumerable<BaseEntry> DetailLayout
		{
			get
			{
				// A new row list is built on every read from the three collections, shaped by the
				// simple-mode setting.
				return new Layout()
					.SetTasks(TaskClassAdapter.Convert (Tasks))
					.SetAims (AimClassAdapter.Convert (Aims))
					.SetBarriers(BarrierClassAdapter.Convert(Barriers))
					.GetDetail (Settings.SimpleMode);
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);			
			
			SetContentView(Resource.Layout.SectionDetail);						
			
			// InitSelection runs before InitContent because DetailLayout needs _Selected to filter
			// the collections.
			InitSelection ();
			InitFrame ();
			InitContent ();
			
			InitActionButton (Resource.Drawable.Pencil, true);						
		}
		
		/// <summary>
		/// Coming back from an editor, the area and its lists are loaded again so the changes show.
		/// </summary>
		protected override void OnResume ()
		{
			base.OnResume ();
			
			InitSelection ();
			_Tasks = null;
			_Aims = null;
			_Barriers = null;
			DataBind ();
		}
		
		private void InitSelection ()
		{
			// A missing extra yields -1, so _Selected keeps its previous value and the title and
			// toolbar colour are not changed.
			int selected = Intent.GetIntExtra (INTENT_ID, -1);
			if (selected > -1)
			{
				_Selected = Core.Context.Section.Load (selected);
				Title = _Selected.Bezeichnung;
				
				SetToolbarColor ("#" + _Selected.Color.RGBCode);
			}			
		}
		
		private void InitContent ()
		{
			viewManager = new ViewManager<BaseEntry, BaseEntry> (new ViewCreator (LayoutInflater), DetailLayout);
			
			listView = FindViewById<ListView> (Resource.Id.listView_SectionDetail);
			listView.Adapter = viewManager.Adapter;	
			listView.ItemClick += ListView_ItemClick;
			
			FloatingActionButton fab = FindViewById<FloatingActionButton> (Resource.Id.fab);
			
			// Removing each handler before adding it means a repeated call leaves exactly one
			// subscription instead of firing twice.
			fab.Click -= Fab_Click;
			fab.Click += Fab_Click;
			
			viewManager.ViewCreator.OnActionTriggered -= HandleonActionTriggered;
			viewManager.ViewCreator.OnActionTriggered += HandleonActionTriggered;
			
			viewManager.ViewCreator.OnItemsSwapped -= ViewManager_ViewCreator_OnItemsSwapped;
			viewManager.ViewCreator.OnItemsSwapped += ViewManager_ViewCreator_OnItemsSwapped;
		}

		private void ViewManager_ViewCreator_OnItemsSwapped (object swapped, object with)
		{
			var l_swapped = swapped as Entry;
			var l_with = with as Entry;
			
			// Both entries must carry numeric ids that match a task in Tasks, or Single throws.
			var l_IdSwapped = int.Parse (l_swapped.IdValue);
			var l_idWith = int.Parse (l_with.IdValue);
			
			var l_swappedTask = Tasks.Single (x => x.Id == l_IdSwapped);
			var l_withTask = Tasks.Single (x => x.Id == l_idWith);
			
			// The two tasks exchange Sort values, for example 3 and 5 become 5 and 3, and both are
			// saved so the new order persists.
			int? l_sortHolder = l_swappedTask.Sort;
			l_swappedTask.Sort = l_withTask.Sort;
			l_withTask.Sort = l_sortHolder;
			
			Core.Context.Task.Save (l_swappedTask);
			Core.Context.Task.Save (l_withTask);
		}

		private void HandleonActionTriggered (object triggeredItem, TriggerAction action)
		{
			switch (action)
			{
				case TriggerAction.ItemDeleted:
					// Only deletion is handled; any other action falls through the switch with no
					// effect.
					var l_triggered = triggeredItem as Entry;
					var l_id = int.Parse (l_triggered.IdValue);
					
					if (l_triggered.EntryType == EntryType.TaskEntry)
						DeleteTask (l_id);
					else if (l_triggered.EntryType == EntryType.AimEntry)
						DeleteAim (l_id);
					else if (l_triggered.EntryType == EntryType.BarrierEntry)
						DeleteBarrier (l_id);
					break;
			}
		}
		
		private void DataBind ()
		{
			viewManager.ViewCreator.Items = DetailLayout;
			viewManager.Adapter.NotifyDataSetChanged ();
		}
		
		private void DeleteTask (int idTask)
		{
			var l_task = Tasks.Single (x => x.Id == idTask);
			// The task is flagged as deleted and saved rather than removed, so the Deleted filter
			// hides it once the rows are rebuilt.
			l_task.Deleted = true;
			Core.Context.Task.Save (l_task);
			
			DataBind ();
		}
		
		private void DeleteAim (int idAim)
		{
			var l_aim = Aims.Single (x => x.Id == idAim);
			l_aim.Deleted = true;
			Core.Context.Aim.Save (l_aim);
			
			DataBind ();
		}
		
		private void DeleteBarrier (int idBarrier)
		{
			var l_barrier = Barriers.Single (x => x.Id == idBarrier);
			l_barrier.Deleted = true;
			Core.Context.Barrier.Save (l_barrier);
			
			DataBind ();
		}
		
		private void Fab_Click (object sender, EventArgs e)
		{
			SectionEdit.Start (this, _Selected.Id.Value);
		}
		
		private void ListView_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// The click position is mapped straight onto the current Items sequence, so Items must
			// match the rows the adapter shows.
			var l_selected = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

			if (l_selected != null)
			{
				// Add rows open an editor for a new item in this section, while existing rows open
				// the editor for that item's parsed id.
				if (l_selected.EntryType == EntryType.TaskAddEntry)
					TaskEdit.StartWithSection (this, _Selected.Id.Value);
				else if (l_selected.EntryType == EntryType.TaskEntry)
					TaskEdit.Start (this, int.Parse(l_selected.IdValue));
				else if (l_selected.EntryType == EntryType.AimAddEntry)
					AimEdit.StartWithSection (this, _Selected.Id.Value);
				else if (l_selected.EntryType == EntryType.AimEntry)
					AimEdit.Start (this, int.Parse(l_selected.IdValue));
				else if (l_selected.EntryType == EntryType.BarrierAddEntry)
					BarrierEdit.StartWithSection (this, _Selected.Id.Value);
				else if (l_selected.EntryType == EntryType.BarrierEntry)
					BarrierEdit.Start (this, int.Parse(l_selected.IdValue));
			}
		}
		
		public override void OnBackPressed ()
		{
			base.OnBackPressed();
			
			// The Sections screen is started after the base call, so leaving goes back to the
			// section list.
			Sections.Start (this);
		}
		
		public static void Start (Activity context, int sectionId)
		{
			Intent l_intent = new Intent (context, typeof (SectionDetail));
			
			// ClearTop means an instance of this activity already in the task is brought forward
			// and the activities above it are closed.
			l_intent.AddFlags (ActivityFlags.ClearTop);
			l_intent.PutExtra (INTENT_ID, sectionId);
			
			context.StartActivity (l_intent);
		}
	}
}
