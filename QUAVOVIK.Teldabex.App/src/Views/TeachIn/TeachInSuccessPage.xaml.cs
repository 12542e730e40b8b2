/*
 * XAML-built view embedded as the manual door teach-in success state.
 */
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Teldabex.App.Views.TeachIn;

public partial class TeachInSuccessPage : ContentView
{
    public TeachInSuccessPage()
    {
        InitializeComponent();
    }
}
