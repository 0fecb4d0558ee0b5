/*
 * Defers inserting a batch of tasks. A caller assigns TaskList, calls Register to take a task
 * manager reference for a configuration and resource, then calls Enable(true) to start a
 * one-second timer. When the timer fires, OnElapsed inserts each queued task by name and type,
 * clears the list and releases the reference. Because the reference is released on every pass,
 * Register must be called again before the next batch. Exceptions raised on the timer's thread are
 * shown in a message box instead of propagating.
 */
using System;
using System.Collections.Generic;
using ADELib;

namespace GalroDex
{
    public class InactiveObserverManager : MultiprogObjectBase
    {
        public InactiveObserverManager(Application application)
            : base(application)
        {
            tasksManager_ = new TasksManager(application_);
            
            timer_ = new System.Timers.Timer(delayMilliseconds_);
            timer_.Enabled = false;
            timer_.Elapsed += new System.Timers.ElapsedEventHandler(OnElapsed);
        }


        public List<NewTask> TaskList
        {
            get { return newTaskList_; }
            set { newTaskList_ = value; }
        }


        public void Register(string configurationName, string resourceName)
        {
            tasksManager_.GetReference(configurationName, resourceName);
        }


        private void Unregister()
        {
            tasksManager_.ReleaseReference();
        }


        public void Enable(bool state)
        {
            timer_.Enabled = state;
        }


        private void OnElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopping the timer first makes each Enable(true) give a single pass; without it
                // the timer would fire every second, inserting the same tasks again and calling
                // ReleaseReference again.
                timer_.Enabled = false;

                //
                // Insert pending tasks.
                //--------------------------------------------------------------
                foreach(NewTask task in newTaskList_)
                {
                    tasksManager_.InsertTask(task.Name, task.Type);
                }
                
                newTaskList_.Clear();
                Unregister();
            }
            catch (System.Exception xExc)
            {
                System.Windows.Forms.MessageBox.Show(xExc.Message, ProjectManagerText.ErrorInsert);
            }
        }


        private const int delayMilliseconds_ = 1000;

        //
        // Members.
        //----------------------------------------------------------------------
        private TasksManager tasksManager_;
        private List<NewTask> newTaskList_;
        private System.Timers.Timer timer_;
    }
}
