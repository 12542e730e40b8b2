// Stand-in for CommunityToolkit.Maui: TouchBehavior. A tap on the attached view (a tap gesture it adds) is a
// press and release: CurrentTouchStateChanged (Pressed, then Default), then TouchGestureCompleted.
// LongPressCompleted is raised only by a long press, which a headless host raises itself.
using System;
using System.Collections.Generic;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Core
{
    public enum TouchState
    {
        Default,
        Pressed,
    }

    public class TouchStateChangedEventArgs : EventArgs
    {
        public TouchStateChangedEventArgs(TouchState state) => State = state;

        public TouchState State { get; }
    }

    public class LongPressCompletedEventArgs : EventArgs
    {
    }

    public class TouchGestureCompletedEventArgs : EventArgs
    {
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    public class TouchBehavior : Behavior<VisualElement>
    {
        /// <summary>
        /// This value is stored but never read in this stub; in the toolkit, a press held this many
        /// milliseconds raises LongPressCompleted.
        /// </summary>
        public static readonly BindableProperty LongPressDurationProperty =
            BindableProperty.Create(nameof(LongPressDuration), typeof(int), typeof(TouchBehavior), 500);

        private readonly Dictionary<View, TapGestureRecognizer> _taps = new();

        public event EventHandler<TouchStateChangedEventArgs> CurrentTouchStateChanged;

        public event EventHandler<LongPressCompletedEventArgs> LongPressCompleted;

        public event EventHandler<TouchGestureCompletedEventArgs> TouchGestureCompleted;

        public int LongPressDuration
        {
            get => (int)GetValue(LongPressDurationProperty);
            set => SetValue(LongPressDurationProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);

            if (bindable is View view)
            {
                var tap = new TapGestureRecognizer { Command = new Command(OnTapped) };
                _taps[view] = tap;
                view.GestureRecognizers.Add(tap);
            }
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            if (bindable is View view && _taps.Remove(view, out var tap))
            {
                view.GestureRecognizers.Remove(tap);
            }

            base.OnDetachingFrom(bindable);
        }

        /// <summary>
        /// Pressed and Default fire back to back on one tap, so a press has no length; the toolkit
        /// raises them at touch down and at release.
        /// </summary>
        private void OnTapped()
        {
            CurrentTouchStateChanged?.Invoke(this, new TouchStateChangedEventArgs(TouchState.Pressed));
            CurrentTouchStateChanged?.Invoke(this, new TouchStateChangedEventArgs(TouchState.Default));
            TouchGestureCompleted?.Invoke(this, new TouchGestureCompletedEventArgs());
        }
    }
}
