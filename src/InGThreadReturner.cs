using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/*
    InGThreadReturner - выполняет action в главном потоке(gThread).

    Принимает объект класса ThreadJumper. Вызывает action.inGThread() как только isDone() примет true .
    Вызов происходит в главном потоке.

    Полезен чтобы перепрыгивать между потоками.
 */

public class InGThreadReturner : MonoBehaviour
{
    //ссылка на интерфейс который надо реализовать чтобы перескакивать в главный поток
    public interface ThreadJumper
    {
        bool isDone();
        void inGThread();
    }

    //Оболочка для интерфела ThreadJumper. 
    //При создании принимает два делегата для реализации методов isDone и inGThread
    public class ThreadJumperWrapper : ThreadJumper
    {
        readonly Func<bool> isDoneDelegate;
        readonly Action inGThreadDelegate;

        public ThreadJumperWrapper( Func<bool> isDoneDelegate, Action inGThreadDelegate)
        {
            this.isDoneDelegate = isDoneDelegate;
            this.inGThreadDelegate = inGThreadDelegate;
        }

        public bool isDone()
        {
            return isDoneDelegate();
        }

        public void inGThread()
        {
            inGThreadDelegate();
        }
    }

    //--
    #if !UNITY_WEBGL
    //синхронизирует gThread с внутренними потоками.
    public class GThreadSynchronizeInvoke : ISynchronizeInvoke, ThreadJumper
    {
        public GThreadSynchronizeInvoke(InGThreadReturner threadReturner)
        {
            this.threadReturner = threadReturner;
            threadReturner.addJumper(this);
        }

        private readonly InGThreadReturner threadReturner;
        //calls from other threads wait here until the main thread runs them
        private readonly Queue<KeyValuePair<Delegate, object[]>> calls = new Queue<KeyValuePair<Delegate, object[]>>();

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            lock (calls)
            {
                calls.Enqueue(new KeyValuePair<Delegate, object[]>(method, args));
            }

            //threadReturner drops a jumper once it has run, so each call hands it on again
            threadReturner.addJumper(this);
            return null;
        }

        public object EndInvoke(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        public object Invoke(Delegate method, object[] args)
        {
            throw new NotSupportedException();
        }

        public bool InvokeRequired
        {
            get { return true; }
        }

        //---
        public bool isDone()
        {
            lock (calls)
            {
                return calls.Count > 0;
            }
        }

        public void inGThread()
        {
            KeyValuePair<Delegate, object[]>[] pending;
            lock (calls)
            {
                pending = calls.ToArray();
                calls.Clear();
            }

            foreach (var call in pending)
            {
                try
                {
                    call.Key.DynamicInvoke(call.Value);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    //--
    #endif

    private static bool initialized = false;
    private List<ThreadJumper> tJumpers = new List<ThreadJumper>();
    private List<ThreadJumper> newTJumpers = new List<ThreadJumper>();
    private static InGThreadReturner self = null;

    public static InGThreadReturner getInstance()
    {
        if (!initialized)
        {
            GameObject gThreadReturner = new GameObject("gThreadReturner");
            DontDestroyOnLoad(gThreadReturner);

            self = gThreadReturner.AddComponent<InGThreadReturner>();
            initialized = true;
        }

        return self;
    }

    //addJumper is also called from other threads (GThreadSynchronizeInvoke.BeginInvoke),
    //so it never runs during Update
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void addJumper(ThreadJumper newTJumper)
    {
        if (newTJumper == null) return;
        if (tJumpers.Contains(newTJumper) || newTJumpers.Contains(newTJumper)) return;

        newTJumpers.Add(newTJumper);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    void Update()
    {
        if (newTJumpers.Count > 0)
        {
            tJumpers.AddRange(newTJumpers);
            newTJumpers.Clear();
        }

        List<ThreadJumper> doneJumpers = new List<ThreadJumper>();

        foreach (ThreadJumper j in tJumpers)
        {
            if (j.isDone())
            {
                try
                {
                    j.inGThread();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }

                doneJumpers.Add(j);
            }
        }

        foreach (ThreadJumper j in doneJumpers)
        {
            tJumpers.Remove(j);
        }
    }
}
