/* Small stand-in for jQuery 1.11.2 (injected first by KDWebBrowser): the calls link_modifier.js
   makes - $(element or selector), .on(event, selector, handler) by delegation, .attr(name). */
(function (w, d) {
    function Q(items) { this.items = items; this.length = items.length; }
    function $(x) {
        if (x instanceof Q) return x;
        return new Q(typeof x === 'string' ? d.querySelectorAll(x) : [x]);
    }
    function matches(el, sel) {
        var all = d.querySelectorAll(sel);
        for (var i = 0; i < all.length; i++) { if (all[i] === el) return true; }
        return false;
    }
    Q.prototype.attr = function (name) { return this.items.length ? this.items[0].getAttribute(name) : undefined; };
    Q.prototype.on = function (type, sel, fn) {
        for (var i = 0; i < this.items.length; i++) {
            var root = this.items[i];
            var h = function (e) {
                e = e || w.event;
                for (var el = e.target || e.srcElement; el && el !== root; el = el.parentNode) {
                    if (el.nodeType === 1 && matches(el, sel) && fn.call(el, e) === false) {
                        if (e.preventDefault) e.preventDefault(); else e.returnValue = false;
                        return false;
                    }
                }
            };
            if (root.addEventListener) root.addEventListener(type, h, false); else root.attachEvent('on' + type, h);
        }
        return this;
    };
    w.jQuery = w.$ = $;
})(window, document);
