// Stand-in for the video site's player script (stubs/): only the pieces that the extractor reads.
var _yt_player={};(function(g){
var Hx={Rv:function(a){a.reverse()},Sp:function(a,b){a.splice(0,b)}};
var Sg=function(a){a=a.split("");Hx.Rv(a,1);Hx.Sp(a,2);return a.join("")};
var Nq=function(a){var b=a.split("");b.reverse();b.push(b.shift());return b.join("")};
g.Vb=function(a){var b;(b=a.get("n"))&&(b=Nq(b),a.set("n",b));return a};
g.Cfg={signatureTimestamp:19876};
})(_yt_player);
