// Stand-in for MvvmCross navigation: IMvxNavigationService, its implementation and the view presenter it hands view models to.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        void Show(IMvxViewModel viewModel);
        void Close(IMvxViewModel viewModel);
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel;
        Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);
        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);
    }

    // Creates the view model, initializes it and hands it to the presenter registered in IoC.
    // Without a presenter the view model's lifecycle is run here and it is kept in Shown.
    public class MvxNavigationService : IMvxNavigationService
    {
        readonly List<IMvxViewModel> _shown = new List<IMvxViewModel>();

        public IReadOnlyList<IMvxViewModel> Shown
        {
            get { lock (_shown) return _shown.ToArray(); }
        }

        public Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel), presentationBundle, cancellationToken);

        public async Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            await viewModel.Initialize();
            cancellationToken.ThrowIfCancellationRequested();
            if (Mvx.IoCProvider.CanResolve<IMvxViewPresenter>())
            {
                Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Show(viewModel);
                return;
            }
            lock (_shown) _shown.Add(viewModel);
            // In MvvmCross the platform view makes these lifecycle calls, not the navigation
            // service; here they run back to back, straight after the view model joins Shown.
            viewModel.ViewCreated();
            viewModel.ViewAppearing();
            viewModel.ViewAppeared();
        }

        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            if (Mvx.IoCProvider.CanResolve<IMvxViewPresenter>())
            {
                Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Close(viewModel);
                return Task.FromResult(true);
            }
            lock (_shown)
                if (!_shown.Remove(viewModel))
                    return Task.FromResult(false);
            viewModel.ViewDisappearing();
            viewModel.ViewDisappeared();
            viewModel.ViewDestroy(true);
            return Task.FromResult(true);
        }
    }
}
