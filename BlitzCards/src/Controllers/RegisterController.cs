/*
 * Runs the registration dialog: the constructor shows the view modally over its owner, and the
 * view model's Ok and Cancel events decide the outcome. Ok checks the entered name and key with
 * RegisterManager, and on success records them in the preferences, notifies the data manager and
 * saves before closing, while Cancel just closes.
 */
using System;
using System.Windows;

using BlitzCards.Views;
using BlitzCards.ViewModels;
using BlitzFramework.Presentation;
using System.Windows.Controls;
using BlitzFramework.Helpers;
using BlitzCards.Data.WordPuzzle;
using NAudio.Wave;
using System.Windows.Media.Animation;
using BlitzFramework;
using Microsoft.Win32;
using BlitzCards.PrintTemplates;
using BlitzCards.PrintTemplates.Exam;
using BlitzCards.Data;
using BlitzCards.Manager;

namespace BlitzCards.Controllers
{
  public class RegisterController : WindowControllerBase<RegisterView, RegisterViewModel>
  {

    public RegisterController(Window owner) : base(owner)
    {
      View.Owner = owner;
      // ShowDialog blocks, so the constructor returns only after one of the handlers or the user
      // has closed the dialog.
      View.ShowDialog();
    }

    #region Controller Implementation

    public override RegisterView CreateView()
    {
      return new RegisterView();
    }

    public override RegisterViewModel CreateViewModel()
    {
      RegisterViewModel viewModel = new RegisterViewModel();
      viewModel.Ok += new EventHandler(vm_Ok);
      viewModel.Cancel += new EventHandler(vm_Cancel);
      return viewModel;
    }
    
    #endregion

    void vm_Cancel(object sender, EventArgs e)
    {
      View.Close();
    }

    void vm_Ok(object sender, EventArgs e)
    {
      if (!RegisterManager.IsValidKey(ViewModel.Name, ViewModel.Key))
      {
        MessageBox.Show(Data.Helpers.LocalizeName("Register_RegisterFailed"), "", MessageBoxButton.OK, MessageBoxImage.Error);
        // Returning here leaves the dialog open so the user can correct the name or key.
        return;
      }
      MessageBox.Show(Data.Helpers.LocalizeName("Register_RegisterSuccessful"), "", MessageBoxButton.OK, MessageBoxImage.Asterisk);

      SystemContainer.Preferences.RegisterVisibility = Visibility.Collapsed;
      Data.Preferences.IsRegistered = true;
      Data.Preferences.RegisterName = ViewModel.Name;
      Data.Preferences.RegisterKey = ViewModel.Key;
      
      SystemContainer.DataManager.RegistrationDataChanged();
      PreferencesManager.SaveApplicationData();
      
      View.Close();
    }
  }
}
