/*
 * Wraps the platform pickers used across the app behind one lazily created singleton: date and
 * time prompts, photo capture or gallery selection, file picking, barcode scanning, sharing and
 * email. Dialogs and pages that report back through callbacks are turned into awaitable results
 * with TaskCompletionSource objects, completed by the dialog's action or by the page's Retorno
 * event. A photo pick runs PickImagem, then PickTrataImagem, the source popup, the permission
 * check, the camera or gallery helper and MonteObjetoFotoAsync. The selection can then go to the
 * EdicaoFotoPage editor through TrataImagem. A static flag shared by all callers makes a second
 * image pick return at once while one is still running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using QuaroTro.Controladores;
using QuaroTro.EnumForms;
using QuaroTro.Services;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Configuracoes;
using QuaroTro.Telas.Views.Configuracoes;
using QuaroTro.Telas.Views.Foto;
using QuaroTro.Util;
using CydaTro.Objetos;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using static Enumeradores;
using QuaroTro.Recursos;
using CydaTro;
using QuaroTro;

public class UtilPick
{
    /// <summary>
    /// Set while PickTrataImagem runs. A call that finds it true returns null straight away, and
    /// PickImagem turns that into an empty list. Because it is static, it is shared across every
    /// instance, not only Instancia.
    /// </summary>
    private static bool isPickingImagem;

    #region Atributos
    /// <summary>
    /// Quality passed as CompressionQuality to both the camera and the gallery options, on
    /// Plugin.Media's 0–100 scale.
    /// </summary>
    private const int COMPRESSION_QUALITY = 80;

    /// <summary>
    /// Longest side in pixels when PhotoSize.MaxWidthHeight is used. For example, a 4000×3000 photo
    /// is scaled so its longer side becomes 2048, giving about 2048×1536.
    /// </summary>
    private const int MAX_WIDTH_HEIGHT = 2048;

    #endregion

    private static UtilPick _Instancia { get; set; }

    public static UtilPick Instancia
    {
        get
        {
            // Created on first access and reused by every later caller.
            if (_Instancia == null)
            {
                _Instancia = new UtilPick();
            }

            return _Instancia;
        }
    }

    /// <summary>
    /// Returns a task that stays pending until the user confirms or cancels the prompt. A cancel
    /// yields null.
    /// </summary>
    public Task<DateTime?> PickData(DateTime? dataExistente = null)
    {
        var Ret = new TaskCompletionSource<DateTime?>();

        // Dialogs must be shown from the UI thread. Marshalling here lets PickData be called from
        // any thread, while the task is still handed back at once.
        Device.BeginInvokeOnMainThread(() =>
        {
            UserDialogs.Instance.DatePrompt(new DatePromptConfig
            {
                SelectedDate = dataExistente,
                OnAction = (result) =>
                {
                    // Ok is false when the user cancels, and that path gives null.
                    if (result.Ok)
                    {
                        // Rebuilding from year, month and day drops any time-of-day part. A value
                        // carrying 14:30 comes back at midnight of the same day.
                        var data = new DateTime(result.Value.Year, result.Value.Month, result.Value.Day);
                        Ret.TrySetResult(data);
                    }
                    else
                        Ret.TrySetResult(null);
                },
                IsCancellable = true
            });
        });

        return Ret.Task;
    }

    /// <summary>
    /// Same pattern as PickData, with a time prompt. A cancel yields null and a confirm yields the
    /// chosen TimeSpan.
    /// </summary>
    public Task<TimeSpan?> PickTime(TimeSpan? horaExistente = null)
    {
        var Ret = new TaskCompletionSource<TimeSpan?>();

        Device.BeginInvokeOnMainThread(() =>
        {
            UserDialogs.Instance.TimePrompt(new TimePromptConfig
            {
                SelectedTime = horaExistente,
                OnAction = (result) =>
                {
                    if (result.Ok)
                        Ret.TrySetResult(result.SelectedTime);
                    else
                        Ret.TrySetResult(null);
                },
                IsCancellable = true
            });
        });

        return Ret.Task;
    }

    /// <summary>
    /// Public entry point for picking photos. It never returns null: the busy-flag early return and
    /// every handled exception all end as an empty list. Exceptions are shown to the user here
    /// rather than passed on, including the one PickTrataImagem rethrows.
    /// </summary>
    public async Task<List<AppImagem>> PickImagem(bool mostraGaleria, bool readOnly, bool fotoUnica, string tituloPopup = "", bool forcarBotaoSalvar = false, bool TrataImagem = true, bool dadosGeograficosNaFoto = false)
    {
        try
        {
            var imagem = await PickTrataImagem(mostraGaleria, readOnly, fotoUnica, tituloPopup, forcarBotaoSalvar, TrataImagem, dadosGeograficosNaFoto);

            // Clears the busy indicator that the camera or gallery helpers turn on.
            VelneviaNavegacao.Busy(false);
            //Da um DEL manual na memoria da app caso exista algo em cache retido de alguma foto
            ContextoFoto.Del();

            //Tratamento para nao retornar nulo em estruturas que ja estao instanciadas, geralmente estas estruturas elas somente sao instanciadas caso seja precissa.
            imagem ??= new List<AppImagem>();

            return imagem;
        }
        catch (FeatureNotSupportedException fnsEx)
        {
            await UtilDisplayAlert.DisplayAlertOk("Não conseguimos processar a imagem selecionada. Erro: " + fnsEx.Message);
        }
        catch (PermissionException pEx)
        {
            await UtilDisplayAlert.DisplayAlertOk("Não temos permissão. Erro: '" + pEx.Message + "'");
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
        }

        return new List<AppImagem>();
    }

    /// <summary>
    /// Does the actual pick. It returns null if a pick is already running. Otherwise it returns a
    /// list, which is empty when the popup is dismissed, permission is refused or nothing is
    /// chosen.
    /// </summary>
    private async Task<List<AppImagem>> PickTrataImagem(bool mostraGaleria, bool readOnly, bool fotoUnica, string tituloPopup = "", bool forcarBotaoSalvar = false, bool trataImagem = true, bool dadosGeograficosNaFoto = false)
    {
        Exception ex = null;
        var retorno = new List<AppImagem>();

        try
        {
            if (isPickingImagem)
                return null;

            isPickingImagem = true;

            // Index 0 means gallery and 1 means camera, matching the ItemPopup numbers built in
            // MostreOpcoesGaleriaOuFoto. Null means the popup was dismissed.
            var opcaoOrigem = await MostreOpcoesGaleriaOuFoto(mostraGaleria, tituloPopup);

            if (opcaoOrigem != null)
            {
                var selecao = new List<AppImagem>();

                // Passes true for the camera, so camera permission is checked; otherwise photos
                // permission is checked.
                if (await ValidePermissaoCamOuGaleria(opcaoOrigem.Index != 0))
                {
                    //Verifica se é galeria
                    if (opcaoOrigem.Index == 0)
                    {
                        // fotoUnica is inverted here. A single-photo request uses the one-image
                        // picker; otherwise the multi-picker allows up to seven images.
                        var imagens = await ObtenhaImagemByGaleriaAsync(!fotoUnica);
                        selecao.AddRange(imagens);
                    }
                    else
                    {
                        //Quando vier camera
                        var imagemCapturada = await ObtenhaImagemByCameraAsync();

                        if (imagemCapturada != null)
                            selecao.Add(imagemCapturada);
                    }
                }

                // An empty selection skips the editor, so retorno stays an empty list.
                if (selecao.Any())
                {
                    // With trataImagem set, the editor page's returned list replaces retorno.
                    // Otherwise the raw picks are returned as they are.
                    if (trataImagem)
                        retorno = await TrataImagem(selecao, readOnly, fotoUnica, mostraGaleria, forcarBotaoSalvar, dadosGeograficosNaFoto);
                    else
                        retorno.AddRange(selecao);
                }
            }

            return retorno;
        }
        catch (InvalidOperationException)
        {
            // Handled here and returned, so PickImagem receives the list built so far instead of
            // an exception.
            await UtilDisplayAlert.DisplayAlertOk("A camera ou galeria já está sem uso. Feche o aplicativo e tente novamente.");
            isPickingImagem = false;
            return retorno;
        }
        catch (Exception ex2)
        {
            // Other exceptions are logged, kept in ex, and thrown again after finally has cleared
            // the flag. PickImagem's catch blocks then show them to the user.
            UtilExcessao.TrateExcessao(ex2, false);
            ex = ex2;
        }
        finally
        {
            isPickingImagem = false;
        }

        if (ex != null)
            throw ex;

        return null;
    }

    /// <summary>
    /// Checks the source permission first (camera or photos) and asks for it if missing. Storage is
    /// then checked only if that succeeded. Any refusal leads to an offer to open the permissions
    /// settings screen, and the result is still false even if the user goes there.
    /// </summary>
    private async Task<bool> ValidePermissaoCamOuGaleria(bool ehCam)
    {
        var Permitido = false;

        if (ehCam)
        {
            Permitido = await UtilPermissao.Instancia.Pode<CameraPermission>(Permission.Camera);

            if (!Permitido)
                Permitido = await UtilPermissao.Instancia.SolicitePermissao<CameraPermission>(Permission.Camera, "O Velnevia precisa de acesso a sua câmera");
        }
        else
        {
            Permitido = await UtilPermissao.Instancia.Pode<PhotosPermission>(Permission.Photos);

            if (!Permitido)
                Permitido = await UtilPermissao.Instancia.SolicitePermissao<PhotosPermission>(Permission.Photos, "O Velnevia precisa de acesso a sua galeria");
        }

        // Because storage is requested only after a granted source permission, a camera refusal
        // never prompts for storage.
        if (Permitido)
        {
            Permitido = await UtilPermissao.Instancia.Pode<StoragePermission>(Permission.Storage);

            if (!Permitido)
                Permitido = await UtilPermissao.Instancia.SolicitePermissao<StoragePermission>(Permission.Storage, "O Velnevia precisa de acesso aos seus arquivos");
        }

        if (!Permitido)
            if (await UtilDisplayAlert.DisplayAlertCustom("Você precisa conceder as permissões necessárias para acesso a câmera e galeria", "Ver permissões", "Sair"))
                await VelneviaNavegacao.PushNavegacao<ConfigPermissoesViewModel, ConfigPermissoesView>(true);

        return Permitido;
    }

    /// <summary>
    /// Wraps the single image in a list and forwards to the list-based overload.
    /// </summary>
    public async Task<List<AppImagem>> TrataImagem(AppImagem imagemEscolhida, bool readOnly, bool fotoUnica, bool ShowGaleria, bool forcarBotaoSalvar = false, bool dadosGeograficosNaFoto = false)
    {
        return await TrataImagem(new List<AppImagem> { imagemEscolhida }, readOnly, fotoUnica, ShowGaleria, forcarBotaoSalvar, dadosGeograficosNaFoto);
    }

    /// <summary>
    /// Wraps the single image in a list and forwards to the list-based overload, passing the delete
    /// and edit callbacks along.
    /// </summary>
    public async Task<List<AppImagem>> TrataImagem(AppImagem imagemEscolhida, Action<AppImagem> delete, Action<List<AppImagem>> edit, bool readOnly, bool fotoUnica, bool ShowGaleria, bool forcarBotaoSalvar = false, bool dadosGeograficosNaFoto = false)
    {
        return await TrataImagem(new List<AppImagem> { imagemEscolhida }, delete, edit, readOnly, fotoUnica, ShowGaleria, forcarBotaoSalvar, dadosGeograficosNaFoto);
    }

    /// <summary>
    /// Opens EdicaoFotoPage bound to a FotoViewModel and waits until the view model raises Retorno.
    /// The returned task stays pending until then. TrySetResult ignores any later Retorno once the
    /// task has completed.
    /// </summary>
    public async Task<List<AppImagem>> TrataImagem(List<AppImagem> imagemEscolhida, bool readOnly, bool fotoUnica, bool ShowGaleria, bool forcarBotaoSalvar = false, bool dadosGeograficosNaFoto = false)
    {
        TaskCompletionSource<List<AppImagem>> Resultado = new();

        // The handler is attached before the page is pushed, so a result raised during or right
        // after navigation still completes the task.
        var page = VelneviaNavegacao.ObtenhaPage<FotoViewModel, EdicaoFotoPage>(imagemEscolhida, readOnly, fotoUnica, ShowGaleria, forcarBotaoSalvar, dadosGeograficosNaFoto);
        (page.BindingContext as FotoViewModel).Retorno += new Action<List<AppImagem>>((List<AppImagem> imagens) =>
        {
            Resultado.TrySetResult(imagens);
        });

        await VelneviaNavegacao.Push(page);

        return await Resultado.Task;
    }

    /// <summary>
    /// Same flow as the overload above, with the delete and edit callbacks also passed through to
    /// the page.
    /// </summary>
    public async Task<List<AppImagem>> TrataImagem(List<AppImagem> imagemEscolhida, Action<AppImagem> delete, Action<List<AppImagem>> edit, bool readOnly, bool fotoUnica, bool ShowGaleria, bool forcarBotaoSalvar = false, bool dadosGeograficosNaFoto = false)
    {
        TaskCompletionSource<List<AppImagem>> Resultado = new();

        var page = VelneviaNavegacao.ObtenhaPage<FotoViewModel, EdicaoFotoPage>(imagemEscolhida, delete, edit, readOnly, fotoUnica, ShowGaleria, forcarBotaoSalvar, dadosGeograficosNaFoto);
        (page.BindingContext as FotoViewModel).Retorno += new Action<List<AppImagem>>((List<AppImagem> imagens) =>
        {
            Resultado.TrySetResult(imagens);
        });

        await VelneviaNavegacao.Push(page);

        return await Resultado.Task;
    }

    /// <summary>
    /// Returns null when the camera is unavailable, capture is unsupported, the user cancels, or a
    /// feature or permission error has been shown. Busy is turned on here; in the PickImagem path
    /// it is turned off there.
    /// </summary>
    public async Task<AppImagem> ObtenhaImagemByCameraAsync()
    {
        try
        {
            VelneviaNavegacao.Busy(true);

            // Initialize must finish before IsCameraAvailable and IsTakePhotoSupported are read.
            if (await CrossMedia.Current.Initialize() && CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
            {
                StoreCameraMediaOptions configuracoes = GetConfiguracoesByCamera();

                var imagemCapturada = await CrossMedia.Current.TakePhotoAsync(configuracoes);

                if (imagemCapturada != null)
                    return await MonteObjetoFotoAsync(imagemCapturada, OrigemImagem.Camera);
            }
        }
        catch (FeatureNotSupportedException fnsEx)
        {
            await UtilDisplayAlert.DisplayAlertOk("Não conseguimos processar a imagem selecionada. Erro: " + fnsEx.Message);
        }
        catch (PermissionException pEx)
        {
            await UtilDisplayAlert.DisplayAlertOk("Não temos permissão. Erro: '" + pEx.Message + "'");
        }

        return null;
    }

    /// <summary>
    /// Returns a non-null list, sorted with UtilImagem.OrdenarFotosPorNome when it holds more than
    /// one image. On iOS, when the system version name contains "17.6", the pick goes through
    /// VerificarTipoAcessoGaleria instead.
    /// </summary>
    public async Task<List<AppImagem>> ObtenhaImagemByGaleriaAsync(bool permitirMultiplasFotos)
    {
        try
        {
            var retorno = new List<AppImagem>();

            // A substring match, so any version name containing that text takes this path.
            if (UtilAmbiente.SistemaOperacional == SO.IOS && UtilAmbiente.NomeVersaoSo.Contains("17.6"))
            {
                retorno = await VerificarTipoAcessoGaleria(permitirMultiplasFotos);
                return retorno;
            }

            VelneviaNavegacao.Busy(true, "Obtendo imagens");

            await CrossMedia.Current.Initialize();

            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                PickMediaOptions configuracoes = GetConfiguracoesByGaleria();

                if (permitirMultiplasFotos)
                {
                    // Caps multiple selection at seven images.
                    MultiPickerOptions multipickerOptions = new() { MaximumImagesCount = 7 };

                    List<MediaFile> imagens = await CrossMedia.Current.PickPhotosAsync(configuracoes, multipickerOptions);

                    if (imagens is not null)
                    {
                        foreach (var imagem in imagens)
                        {
                            // Each file is copied into memory. MonteObjetoFotoAsync gives null for
                            // a blank Path, and such files are skipped.
                            var obj = await MonteObjetoFotoAsync(imagem, OrigemImagem.Galeria);

                            if (obj is not null)
                                retorno.Add(obj);
                        }
                    }
                }
                else
                {
                    var imagens = await CrossMedia.Current.PickPhotoAsync(configuracoes);

                    if (imagens is not null)
                    {
                        var obj = await MonteObjetoFotoAsync(imagens, OrigemImagem.Galeria);

                        if (obj is not null)
                            retorno.Add(obj);
                    }
                }

            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Não foi possível acessar a galeria, talvez ela não esteja disponível");
            }

            // Sorting only applies to two or more images. A single-item or empty list is returned
            // as it is.
            return retorno.Count > 1 ? UtilImagem.OrdenarFotosPorNome(retorno).ToList() : retorno;
        }
        catch (FeatureNotSupportedException fnsEx)
        {
            await UtilDisplayAlert.DisplayAlertOk("Não conseguimos processar a imagem selecionada. Erro: '" + fnsEx.Message + "'");
        }
        catch (PermissionException pEx)
        {
            await UtilDisplayAlert.DisplayAlertOk("Não temos permissão. Erro: '" + pEx.Message + "'");
        }

        return new List<AppImagem>();
    }

    /// <summary>
    /// Shows a notice for the Authorized, Denied and NotDetermined statuses, and picks photos only
    /// when access is Limited. For every other status the list comes back empty.
    /// </summary>
    public async Task<List<AppImagem>> VerificarTipoAcessoGaleria(bool permitirMultiplasFotos)
    {
        var retorno = new List<AppImagem>();

        var _permissionService = DependencyService.Get<IPermissionServiceiOS>();
        // Result makes each comparison below wait for the status check to finish.
        var status = _permissionService.CheckPhotoLibraryPermissionAsync();

        if (status.Result == EnumPhotoAccessStatus.Authorized)
        {
            await UtilDisplayAlert.DisplayAlertOk("Fotos podem parar de sincronizar por meio da Biblioteca de fotos do iCloud na sua versão. Atualize o seu Sistema para Versão iOS 18.0(22A3370) ou maior, isto ira corrigir o seu acesso total a fotos da galeria.");
        }

        if (status.Result == EnumPhotoAccessStatus.Denied || status.Result == EnumPhotoAccessStatus.NotDetermined)
        {
            await UtilDisplayAlert.DisplayAlertOk("Fotos podem parar de sincronizar por meio da Biblioteca de fotos do iCloud na sua versão.Porem é possivel utilizar o acesso Limitado como alternativa.Se preferir atualize o seu Sistema para Versão iOS 18.0(22A3370) ou maior, isto ira corrigir o seu acesso total a fotos da galeria");
        }

        // The picking below mirrors ObtenhaImagemByGaleriaAsync, including the seven-image cap,
        // but without the busy indicator or sorting.
        if (status.Result == EnumPhotoAccessStatus.Limited)
        {
            await CrossMedia.Current.Initialize();

            if (CrossMedia.Current.IsPickPhotoSupported)
            {
                PickMediaOptions configuracoes = GetConfiguracoesByGaleria();

                if (permitirMultiplasFotos)
                {
                    MultiPickerOptions multipickerOptions = new() { MaximumImagesCount = 7 };

                    List<MediaFile> imagens = await CrossMedia.Current.PickPhotosAsync(configuracoes, multipickerOptions);

                    if (imagens is not null)
                    {
                        foreach (var imagem in imagens)
                        {
                            var obj = await MonteObjetoFotoAsync(imagem, OrigemImagem.Galeria);

                            if (obj is not null)
                                retorno.Add(obj);
                        }
                    }
                }
                else
                {
                    var imagens = await CrossMedia.Current.PickPhotoAsync(configuracoes);

                    if (imagens is not null)
                    {
                        var obj = await MonteObjetoFotoAsync(imagens, OrigemImagem.Galeria);

                        if (obj is not null)
                            retorno.Add(obj);
                    }
                }
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Não foi possível acessar a galeria, talvez ela não esteja disponível");
            }
        }
        return retorno;
    }

    private PickMediaOptions GetConfiguracoesByGaleria()
    {
        return new PickMediaOptions
        {
            MaxWidthHeight = MAX_WIDTH_HEIGHT,
            PhotoSize = PhotoSize.MaxWidthHeight,
            CompressionQuality = COMPRESSION_QUALITY
        };
    }

    /// <summary>
    /// Camera shots are also saved to the album under the "Velnevia" directory with their metadata,
    /// and cropping is off. Size and quality match the gallery options, so both sources give
    /// comparably sized files.
    /// </summary>
    private StoreCameraMediaOptions GetConfiguracoesByCamera()
    {
        return new StoreCameraMediaOptions
        {
            Directory = "Velnevia",
            SaveMetaData = true,
            SaveToAlbum = true,
            PhotoSize = PhotoSize.MaxWidthHeight,
            CompressionQuality = COMPRESSION_QUALITY,
            AllowCropping = false,
            MaxWidthHeight = MAX_WIDTH_HEIGHT
        };
    }

    /// <summary>
    /// Without the gallery option, the camera item is returned directly and no popup is shown. The
    /// popup lists the camera first, but callers rely on Index, not position, to tell which item
    /// was chosen.
    /// </summary>
    public async Task<ItemPopup> MostreOpcoesGaleriaOuFoto(bool MostraGaleria, string tituloDoPopup = "")
    {
        ItemPopup iPopupGaleria = new(0, FontAwesome.FAPictureO, "Galeria");
        ItemPopup iPopupCamera = new(1, FontAwesome.FACamera, "Tirar foto");
        ItemPopup result;

        if (MostraGaleria)
            result = await UtilPopup.ShowAsync(new List<ItemPopup> { iPopupCamera, iPopupGaleria }, tituloDoPopup);
        else
            result = iPopupCamera;

        return result;
    }

    /// <summary>
    /// Returns null when read permission is refused (after an alert) or when an exception has been
    /// shown.
    /// </summary>
    public async Task<FileInfo> PickFile()
    {
        try
        {
            if (await UtilPermissao.Instancia.PodeLerArquivo())
                return await AmbienteForms.Instancia.PickFile();

            await UtilDisplayAlert.DisplayAlertOk("Não é possível escolher um arquivo, acesso negado! Você precisa conceder permissão para escolha de arquivos.");
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
        }

        return null;
    }

    /// <summary>
    /// Pushes a ZXing scanner page inside a NavigationPage with a "Sair" toolbar item. It returns a
    /// task completed by the first scan or by cancel. Both paths stop scanning and pop the page on
    /// the main thread. A null result text and a cancel both give an empty string, and TrySetResult
    /// makes any later event do nothing.
    /// </summary>
    private Task<string> ScanIOS()
    {
        var scannerPage = new ZXingScannerPage();
        var Retorno = new TaskCompletionSource<string>();

        scannerPage.OnScanResult += (result) =>
        {
            scannerPage.IsScanning = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                Retorno.TrySetResult(result?.Text ?? "");

                VelneviaNavegacao.Voltar(true);
            });
        };

        var cancel = new ToolbarItem { Text = "Sair" };

        cancel.Clicked += (s, e) =>
        {
            scannerPage.IsScanning = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                Retorno.TrySetResult("");
                VelneviaNavegacao.Voltar(true);
            });
        };

        var navPage = new NavigationPage(scannerPage);
        navPage.ToolbarItems.Add(cancel);

        // The push is started without being awaited, so the task is returned at once and is
        // completed only by the handlers.
        Device.BeginInvokeOnMainThread(async () =>
        {
            await VelneviaNavegacao.Push(navPage, true);
        });

        return Retorno.Task;
    }

    /// <summary>
    /// The scanner library shows its own UI and the result is awaited directly. An empty string
    /// means no result.
    /// </summary>
    private async Task<string> ScanAndroid()
    {
        var scanner = new MobileBarcodeScanner();
        var result = await scanner.Scan();

        return result?.Text ?? "";
    }

    /// <summary>
    /// Asks for camera permission first. It returns an empty string on refusal or error, and the
    /// scanned text otherwise, choosing the page-based iOS scanner or the Android one by system.
    /// </summary>
    public async Task<string> Scan()
    {
        try
        {
            if (await UtilPermissao.Instancia.SolicitePermissao<CameraPermission>(Permission.Camera, "O Velnevia precisa de acesso a sua câmera"))
            {
                if (UtilAmbiente.SistemaOperacional == SO.IOS)
                    return await ScanIOS();
                else
                    return await ScanAndroid();
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Não foi possível continuar, o Velnevia precisa de acesso a sua câmera");
                return "";
            }
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
        }

        return string.Empty;
    }

    /// <summary>
    /// Opens the system share sheet with the given text and URL.
    /// </summary>
    public async Task Share(string Texto, string Url)
    {
        await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
        {
            Text = Texto,
            Uri = Url
        });
    }

    /// <summary>
    /// Opens an email composer with a single recipient. Errors from the composer are shown on
    /// screen instead of thrown. Being async void, it cannot be awaited by callers.
    /// </summary>
    public async void ShareEmail(string Destinatario)
    {
        var message = new EmailMessage
        {
            To = new List<string>() { Destinatario }
        };

        try
        {
            await Email.ComposeAsync(message);
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
        }
    }

    /// <summary>
    /// Prefers the file the picker already has on disk. Only when that file is missing is the
    /// stream written to a temp folder through UtilAnexo. Null media, a missing file with no
    /// stream, or any exception all give null.
    /// </summary>
    private async Task<string> GetPathPosPickImagemAsync(MediaFile media, Stream stream)
    {
        string path = null;

        //Estava ocasionando  erro quando Ja existia o arquivo. System.UnauthorizedAccessException.
        //Varias datas estavam com esta excessao, deustava o fluxo no uso do App na parte de compressao da imagem. Ocasionando apenas quebra do fluxo na imagem.
        //Copiar a image SOMENTE no caso do path não existir, isto ira resolver 850 ocorrencias que só ocorriam no compressor. Que no final ele resolvia com outra imagem
        //Alem disto que passou aqui de 850 chamadas de compressor que simplesmente na hora ele pegaria o arquivo e passava,
        //Depois disto nas 200 seguintes o arquivo ja estava em disco e nao entrava mais neste If.Isso me diz que em algum dado momento as imagems eram salvas em algum cache que nao existia mais.

        try
        {

            if (media == null)
                return null;

            var fileInfo = new FileInfo(media.Path);

            if (fileInfo.Exists)
                return fileInfo.FullName;

            if (stream is not null)
                return await UtilAnexo.SalveFotoDiretorioTempVelneviaAsync(stream);


        }
        catch (Exception)
        {
            // ignored
        }

        return path;
    }

    private async Task<AppImagem> MonteObjetoFotoAsync(MediaFile mediaFile, OrigemImagem origemImagem)
    {
        // The whole picked file is copied into this MemoryStream, which stays open and is handed
        // over as AppImagem.ImageStream. The picker's own stream is disposed in finally.
        MemoryStream ms = new MemoryStream();
        Stream stream = mediaFile.GetStream();

        try
        {
            stream.CopyTo(ms);
            // Rewound before the temp save reads it, and again afterwards so whoever uses
            // ImageStream reads from the start.
            ms.Position = 0;
            var path = await GetPathPosPickImagemAsync(mediaFile, ms);
            ms.Position = 0;

            // A blank picker Path gives null, which both gallery loops and the camera path skip.
            if (string.IsNullOrWhiteSpace(mediaFile.Path))
                return null;

            // CaminhoFull and the rotation both come from the resolved path. That path can be null
            // when neither the original file nor a temp copy was available. CaminhoThumb starts
            // empty.
            return new AppImagem
            {
                FileName = mediaFile.OriginalFilename,
                CaminhoFull = path,
                CaminhoThumb = string.Empty,
                Origem = origemImagem,
                Rotacao = ImagemForms.Instancia.GetRotacaoImagem(path),
                ImageStream = ms
            };
        }
        finally
        {
            stream?.Dispose();
        }
    }

    /// <summary>
    /// Builds an AppImagem straight from a FileResult path, with no stream and no file name set. A
    /// blank path returns null.
    /// </summary>
    private async Task<AppImagem> MonteObjetoFotoByCameraAsync(FileResult mediaFile, OrigemImagem origemImagem)
    {
        if (string.IsNullOrWhiteSpace(mediaFile.FullPath))
            return null;

        return new AppImagem
        {
            CaminhoFull = mediaFile.FullPath,
            CaminhoThumb = string.Empty,
            Origem = origemImagem,
            Rotacao = ImagemForms.Instancia.GetRotacaoImagem(mediaFile.FullPath),
        };
    }

    /// <summary>
    /// Reads logoff audit data from the platform IControladorDeAmbiente only when
    /// UtilDependencyService reports isSafe. Otherwise it returns null without calling
    /// DependencyService.
    /// </summary>
    public async Task<AuditoriaApp?> ObterAuditoriaLogoffAsync()
    {
        if (UtilDependencyService.Instancia.isSafe)
        {
            var controladorDeAmbiente = DependencyService.Get<IControladorDeAmbiente>();
            return await controladorDeAmbiente.ObterAuditoriaLogoffAsync();
        }

        return null;
    }
}
