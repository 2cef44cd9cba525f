/* Injected by KDWebBrowser after jQuery: a click on a link whose href carries a SharpURL
   (SharpURL.LINK_PREFIX "SCSHARPORT999_") goes to the host program through
   window.external.hostEvent_sharpLinkClick(href) instead of navigating. */
$(document).on('click', 'a', function (e) {
    var href = $(this).attr('href') || '';
    if (href.indexOf('SCSHARPORT999_') < 0) return true;
    window.external.hostEvent_sharpLinkClick(href);
    return false;
});
