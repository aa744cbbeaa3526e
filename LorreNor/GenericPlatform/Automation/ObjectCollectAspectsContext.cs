/*
 * Lets handlers that inspect an object add aspects to its ObjectOverview and queue further work on
 * two stacks that the caller creates and passes in. Values to inspect go onto the processing
 * stack, and conversion requests go onto the converting stack. Because both are concurrent stacks,
 * several contexts can share them, and items come back last-in first-out. Each AddAspect overload
 * builds an Aspect through Aspect.Create and adds it to the overview's Aspects. Aspect.Create
 * decides which defaults the shorter overloads use.
 */
using LorreNor.GenericPlatform.Entities;
using System;
using System.Collections;
using System.Collections.Concurrent;

namespace LorreNor.GenericPlatform.Automation
{
	public sealed class ObjectCollectAspectsContext
	{
		private readonly ConcurrentStack<object> processingStack;

		private readonly ConcurrentStack<ObjectConvertRequest<ObjectCollectAspectsContext>> convertingStack;

		public ObjectOverview ObjectOverview { get; }

		public ObjectCollectAspectsContext(ConcurrentStack<object> processingStack, ConcurrentStack<ObjectConvertRequest<ObjectCollectAspectsContext>> convertingStack, ObjectOverview objectOverview)
		{
			this.ObjectOverview = objectOverview ?? throw new ArgumentNullException("objectOverview");
			this.processingStack = processingStack ?? throw new ArgumentNullException("processingStack");
			this.convertingStack = convertingStack ?? throw new ArgumentNullException("convertingStack");
		}

		public void AddToProcessing(object value)
		{
			// Null values are dropped here, so this method never pushes a null.
			if (value == null) return;
			processingStack.Push(value);
		}

		public void AddToConvert(Action<ObjectConvertRequest<ObjectCollectAspectsContext>> reduceAction, Type targetType, IEnumerable inValues)
		{
			// The request carries this context, so whoever runs it later reaches the same overview
			// and stacks. The target type and values are passed on without checks here.
			ObjectConvertRequest<ObjectCollectAspectsContext> item = new ObjectConvertRequest<ObjectCollectAspectsContext>(this, reduceAction, targetType, inValues);
			convertingStack.Push(item);
		}

		public void AddAspect<TValue>(string key, string aspectName, TValue typedValue, int priority, Func<TValue, object> converter)
		{
			ObjectOverview.Aspects.AddAspect(LorreNor.GenericPlatform.Entities.Aspect.Create(key, aspectName, typedValue, priority, converter));
		}

		public void AddAspect<TValue>(string key, string aspectName, TValue typedValue, int priority)
		{
			ObjectOverview.Aspects.AddAspect(LorreNor.GenericPlatform.Entities.Aspect.Create(key, aspectName, typedValue, priority));
		}

		public void AddAspect<TValue>(string key, string aspectName, TValue typedValue)
		{
			ObjectOverview.Aspects.AddAspect(LorreNor.GenericPlatform.Entities.Aspect.Create(key, aspectName, typedValue));
		}

		public void AddAspect<TValue>(string key, string aspectName, TValue typedValue, Func<TValue, object> converter)
		{
			ObjectOverview.Aspects.AddAspect(LorreNor.GenericPlatform.Entities.Aspect.Create(key, aspectName, typedValue, converter));
		}
	}
}
