/*
 * Collects exceptions passed to Add under a lock, then each Update takes one off the queue and
 * hands only missing-Java or Java-version exceptions to the attached ErrorBehaviour; others are
 * dropped.
 */
using System;
using System.Collections.Generic;
using Launchie;
using UnityEngine;
using Launchie.Exceptions;

public class ErrorHandler4: ErrorHandler{
	Queue<Exception> eq;
	
	public override void Add (Exception ex){
		lock (eq){
		eq.Enqueue(ex);
		}
	}
	
	void Start(){
		eq=new Queue<Exception>();
	}
	
	void Update(){
		Exception ex = null;
		lock (eq){
		if (eq.Count > 0){
		ex = eq.Dequeue();
		}}
		if (ex!=null){
		if (ex is InsufficientJavaVersionException || ex is MissingJavaException){
			this.gameObject.GetComponent<ErrorBehaviour>().ex=ex;
		}
		}
	}
	
}
