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

namespace BlitzCards.Controllers
{
  public class RegisterController : WindowControllerBase<RegisterView, RegisterViewModel>
  {

    public RegisterController(Window owner) : base(owner)
    {
      View.Owner = owner;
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
      bool isWrong = false;
      string reg = ViewModel.Key.ToLower();
      string name = ViewModel.Name.ToLower();
      
      if(name == "giveawayoftheday")
      {
        isWrong = true;
      }

      bool isRegistered = false;

      if (!isWrong)
      {
        string current;
        foreach (char c in new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' })
        {
          current = KeyHelpers.GetMD5Hash(name + "BlitzCards" + c);
          if (current.ToLower() == reg)
          {
            MessageBox.Show(Data.Helpers.LocalizeName("Register_RegisterSuccessful"), "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            isRegistered = true;
          }
        }
      }

      if (!isRegistered || isWrong)
      {
        MessageBox.Show(Data.Helpers.LocalizeName("Register_RegisterFailed"), "", MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      SystemContainer.Preferences.RegisterVisibility = Visibility.Collapsed;
      Data.Preferences.IsRegistered = true;
      Data.Preferences.RegisterName = ViewModel.Name;
      
      SystemContainer.DataManager.RegistrationDataChanged();
      PreferencesManager.SaveApplicationData();
      
      View.Close();
    }
  }
}
