/*
 * Runs a function off the main thread and delivers its result to a callback on the main thread.
 * runHardTask starts the action through the delegate's BeginInvoke, then registers the task with
 * InGThreadReturner. InGThreadReturner polls isDone each frame and calls inGThread, where
 * EndInvoke collects the result for the callback.
 */
using UnityEngine;
using System;

/*
    Менеджер для высоконагруженных задач. Принимает функцию и делегат. 
 
    Функция выполняется в отдельном потоке, вызывается cb по завершении. 
    Ответ функции будет передан в cb, в качестве аргумента.
 */

public class HardTaskManager : MonoBehaviour
{
    public delegate object HardTaskAction(object hardTaskArg);
    public delegate void OnHardTaskOnComplete(object hardTaskOut);
    
    public static void runHardTask (HardTaskAction action, OnHardTaskOnComplete cb, object hardTaskArg)
    {
        HardTask task = new HardTask(action,cb,hardTaskArg);
        task.run();
    }


    private class HardTask : InGThreadReturner.ThreadJumper
    {
        private HardTaskAction action;
        private OnHardTaskOnComplete cb;
        private object hardTaskArg;
        private IAsyncResult asyncResult;

        public HardTask(HardTaskAction action, OnHardTaskOnComplete cb, object hardTaskArg)
        {
            this.action = action;
            this.cb = cb;
            this.hardTaskArg = hardTaskArg;
        }

        public void run()
        {
            if (action == null)
            {
                // With no action, the callback runs at once, on the caller's thread, with null.
                if (cb!=null) cb(null);
                return;
            }
            
            asyncResult = action.BeginInvoke(hardTaskArg, null, null);
            InGThreadReturner.getInstance().addJumper(this);//wait in main thread
        }

        public bool isDone()
        {
            if (asyncResult == null) return false;
            return asyncResult.IsCompleted;
        }

        public void inGThread()
        {
            // EndInvoke rethrows any exception from the action. InGThreadReturner's Update catches
            // and logs it, and the callback is not called.
            if (cb != null) cb(action.EndInvoke(asyncResult));
        }
    }
}
