#!/usr/bin/env python3
"""Stand-in for the e-archive REST service and its IP lookup, which can't be had here.

A small working replacement for the routes the e-archive program (001) calls: it keeps the
invoices it is sent in memory, makes GIB drafts, signs them with an SMS code and renders the
signed ones. The phone is this program's standard output: "SMS <gsm> <code>", "SMS <gsm> <url>"
and "MAIL <address> <invoice number>" lines are printed there, and "FATURA <id> <json>" for each
invoice it stores.

    python3 stubs/earsiv_servisi.py <port> <api key> <signing gsm>

GET / is the IP lookup: it answers this server's own address, so the program then calls
http://127.0.0.1:<port>/api/v1/... and downloads from http://127.0.0.1:<port>/.
"""
import datetime
import html
import io
import json
import os
import random
import sys
import tempfile
import threading
import unicodedata
import uuid
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape

PORT, API_KEY, GSM = int(sys.argv[1]), sys.argv[2], sys.argv[3]
ADRES = "127.0.0.1:%d" % PORT
INDIRME = os.path.join(tempfile.mkdtemp(prefix="earsiv-"), "faturalar", "downloaded")
os.makedirs(INDIRME)
with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "mukellefler.json"), encoding="utf-8") as f:
    MUKELLEFLER = {m["VkNo"] or m["TcNo"]: m for m in json.load(f)}
BIRIMLER = [{"Birim": b, "Kod": k} for b, k in [
    ("Adet", "C62"), ("Kg", "KGM"), ("Gr", "GRM"), ("Lt", "LTR"), ("Metre", "MTR"), ("M2", "MTK"),
    ("M3", "MTQ"), ("Ton", "TNE"), ("Kutu", "BX"), ("Paket", "PA"), ("Koli", "CT"), ("Saat", "HUR"),
    ("Gün", "DAY"), ("Ay", "MON"), ("Yıl", "ANN"), ("Set", "SET"), ("Kwh", "KWH")]]

faturalar = {}      # id -> {"fatura": the TikoFaturaModel sent, "ettn", "onay", "belge_no", "sms"}
sayaclar = {"id": 0, "belge": 0}
kilit = threading.Lock()


def yanit(status, **alanlar):
    return dict(Status=str(status), **alanlar)


def fatura_bul(fatura_id):
    return faturalar.get(str(fatura_id).strip())


def imzali(kayit):
    return kayit is not None and kayit["belge_no"] != ""


def satirlar(kayit):
    """The invoice's own text, in the order every rendering shows it."""
    f = kayit["fatura"]
    bas = [("Fatura Numarası", kayit["belge_no"]), ("ETTN", kayit["ettn"]),
           ("Fatura Tarihi", f.get("fatura_tarihi")), ("Alıcı", f.get("mt_unvan") or
                                                       "%s %s" % (f.get("mt_ad") or "", f.get("mt_soyad") or "")),
           ("VKN/TCKN", f.get("vkn_no") or f.get("tc_no")), ("Adres", f.get("fatura_adres")),
           ("Genel Toplam", f.get("genel_toplam"))]
    kalemler = [(s.get("aciklama"), s.get("miktar"), s.get("birim"), s.get("birim_fiyat"), s.get("kdv_orani"),
                 s.get("genel_toplam")) for s in f.get("satir_table") or []]
    return bas, kalemler


def html_belge(kayit):
    bas, kalemler = satirlar(kayit)
    sat = "".join("<tr><th>%s</th><td>%s</td></tr>" % (html.escape(a), html.escape(str(d or ""))) for a, d in bas)
    kal = "".join("<tr>%s</tr>" % "".join("<td>%s</td>" % html.escape(str(d or "")) for d in k) for k in kalemler)
    return ("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>%s</title></head><body><table>%s</table>"
            "<table><tr><th>Açıklama</th><th>Miktar</th><th>Birim</th><th>Birim Fiyat</th><th>KDV %%</th>"
            "<th>Toplam</th></tr>%s</table></body></html>" % (html.escape(kayit["belge_no"]), sat, kal)).encode()


def xml_belge(kayit):
    bas, kalemler = satirlar(kayit)
    alanlar = ["BelgeNumarasi", "Ettn", "FaturaTarihi", "Alici", "VknTckn", "Adres", "GenelToplam"]
    govde = "".join("<%s>%s</%s>" % (a, escape(str(d or "")), a) for a, (_, d) in zip(alanlar, bas))
    kal = "".join("<Kalem><Aciklama>%s</Aciklama><Miktar>%s</Miktar><Birim>%s</Birim><BirimFiyat>%s</BirimFiyat>"
                  "<KdvOrani>%s</KdvOrani><Toplam>%s</Toplam></Kalem>" % tuple(escape(str(d or "")) for d in k)
                  for k in kalemler)
    return ('<?xml version="1.0" encoding="UTF-8"?><Fatura>%s<Kalemler>%s</Kalemler></Fatura>' % (govde, kal)).encode()


def zip_belge(kayit):
    tampon = io.BytesIO()
    with zipfile.ZipFile(tampon, "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr(kayit["ettn"] + ".xml", xml_belge(kayit))
    return tampon.getvalue()


def pdf_belge(kayit):
    """A one-page PDF in Helvetica; its standard encoding has no Turkish letters, so they lose their marks."""
    bas, kalemler = satirlar(kayit)
    metin = ["%s: %s" % (a, d or "") for a, d in bas] + [" | ".join(str(d or "") for d in k) for k in kalemler]
    def ascii(s):
        s = s.replace("ı", "i").replace("İ", "I")
        return unicodedata.normalize("NFKD", s).encode("ascii", "ignore").decode()
    def kacis(s):
        return s.replace("\\", "\\\\").replace("(", "\\(").replace(")", "\\)")
    akis = "BT /F1 11 Tf 50 800 Td 14 TL " + " ".join("(%s) '" % kacis(ascii(s)) for s in metin) + " ET"
    nesneler = ["<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> "
                "/Contents 5 0 R >>", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length %d >>\nstream\n%s\nendstream" % (len(akis), akis)]
    cikti, yerler = b"%PDF-1.4\n", []
    for i, n in enumerate(nesneler, 1):
        yerler.append(len(cikti))
        cikti += ("%d 0 obj\n%s\nendobj\n" % (i, n)).encode()
    xref = len(cikti)
    cikti += ("xref\n0 %d\n0000000000 65535 f \n" % (len(nesneler) + 1)).encode()
    cikti += "".join("%010d 00000 n \n" % y for y in yerler).encode()
    cikti += ("trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (len(nesneler) + 1, xref)).encode()
    return cikti


BELGELER = {"pdf": pdf_belge, "html": html_belge, "xml": xml_belge, "zip": zip_belge}


def belge_yaz(kayit, uzanti):
    with open(os.path.join(INDIRME, "%s_f.%s" % (kayit["ettn"], uzanti)), "wb") as f:
        f.write(BELGELER[uzanti](kayit))
    return "http://%s/faturalar/downloaded/%s_f.%s" % (ADRES, kayit["ettn"], uzanti)


def gib_detay(kayit, fatura_id):
    return {"uid": fatura_id, "Fatura_id": fatura_id, "BelgeNumarasi": kayit["belge_no"], "BelgeTuru": "FATURA",
            "belgeTarihi": kayit["fatura"].get("fatura_tarihi"), "OnayDurumu": kayit["onay"], "Ettn": kayit["ettn"],
            "Html_url": "", "Xml_url": "", "Pdf_url": "", "Zip_url": "", "Oid": kayit["ettn"], "Gib_tel": GSM}


def govde_id(govde):
    """The invoice id of the bodies {"fatura_id":[{"id":N}]}."""
    return str(govde["fatura_id"][0]["id"])


def api(yontem, parcalar, govde, form):
    rota = parcalar[0] if parcalar else ""
    arg = parcalar[1] if len(parcalar) > 1 else None
    with kilit:
        if rota in ("gibCheck", "gibLogOut"):
            return yanit(200, Message="OK")
        if rota == "yeni-fatura-olustur":
            if not govde.get("satir_table") or not (govde.get("vkn_no") or govde.get("tc_no")):
                return yanit(400, Id="0", Message="Fatura satırı ve VKN/TCKN gerekli")
            sayaclar["id"] += 1
            faturalar[str(sayaclar["id"])] = {"fatura": govde, "ettn": "", "onay": "Taslak Yok", "belge_no": "",
                                              "sms": None}
            print("FATURA %d %s" % (sayaclar["id"], json.dumps(govde, ensure_ascii=False)), flush=True)
            return yanit(200, Id=str(sayaclar["id"]), Message="Fatura oluşturuldu")
        if rota == "birimleri-getir":
            return yanit(200, Data=BIRIMLER)
        if rota == "vkn-getir":
            no = form.get("vkn_no", "")
            return yanit(200, Data={"Data": MUKELLEFLER.get(no, {"Unvan": "", "Adi": "", "Soyadi": "", "VergiDairesi": "",
                                                                  "Adres": "", "VkNo": no, "TcNo": ""}),
                                    "MetaData": None})
        if rota == "fatura-sms-gonder":
            print("SMS %s %s" % (form.get("gsm"), form.get("url")), flush=True)
            return yanit(200, Message="SMS gönderildi")

        if rota not in ("gib-taslak-olustur", "fatura-detay", "fatura-sil", "gib-gsm-getir", "gib-imzala-sms",
                        "gib-taslak-imzala", "gib-taslak-iptal", "fatura-mail-gonder", "gib_fatura_senkronize"):
            return yanit(404, Message="Bilinmeyen istek: %s" % rota)
        fatura_id = arg if arg is not None else (form.get("fatura_id") or (govde_id(govde) if govde else ""))
        kayit = fatura_bul(fatura_id)
        if kayit is None:
            return yanit(404, Message="Fatura bulunamadı: %s" % fatura_id)
        if rota == "gib-taslak-olustur":
            if imzali(kayit):
                return yanit(400, Message="Fatura zaten imzalı")
            kayit.update(ettn=str(uuid.uuid4()), onay="Onaylanmadı")
            return yanit(200, Message="Taslak oluşturuldu")
        if rota == "fatura-detay":
            return yanit(200, Data={"GibDetail": gib_detay(kayit, fatura_id)})
        if rota == "fatura-sil":
            if imzali(kayit):
                return yanit(400, Message="İmzalı fatura silinemez")
            del faturalar[fatura_id]
            return yanit(200, Message="Fatura silindi")
        if not kayit["ettn"]:
            return yanit(400, Message="GIB taslağı yok")
        if rota == "gib-gsm-getir":
            return yanit(200, Data=GSM)
        if rota == "gib-imzala-sms":
            kayit["sms"] = "%06d" % random.randrange(1000000)
            print("SMS %s %s" % (GSM, kayit["sms"]), flush=True)
            return yanit(200, Message="SMS gönderildi")
        if rota == "gib-taslak-imzala":
            if imzali(kayit) or kayit["sms"] is None or govde.get("sifre") != kayit["sms"]:
                return yanit(400, Message="Şifre hatalı")
            sayaclar["belge"] += 1
            kayit.update(belge_no="GIB%d%09d" % (datetime.date.today().year, sayaclar["belge"]), onay="Onaylandı",
                         sms=None)
            return yanit(200, Message="Fatura imzalandı")
        if rota == "gib-taslak-iptal":
            if imzali(kayit):
                return yanit(400, Message="İmzalı fatura iptal edilemez")
            kayit.update(ettn="", onay="Taslak Yok", sms=None)
            return yanit(200, Message="Taslak silindi")
        if not imzali(kayit):
            return yanit(400, Message="Fatura imzalanmamış")
        if rota == "fatura-mail-gonder":
            print("MAIL %s %s" % (form.get("eposta"), kayit["belge_no"]), flush=True)
            return yanit(200, Message="Mail gönderildi")
        if rota == "gib_fatura_senkronize":
            return yanit(200, Message={"%s_url" % u: belge_yaz(kayit, u) for u in ("pdf", "html", "zip")})


class Istekler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def gonder(self, kod, icerik, tur="application/json; charset=utf-8"):
        if not isinstance(icerik, bytes):
            icerik = json.dumps(icerik, ensure_ascii=False).encode()
        self.send_response(kod)
        self.send_header("Content-Type", tur)
        self.send_header("Content-Length", str(len(icerik)))
        self.end_headers()
        self.wfile.write(icerik)

    def isle(self):
        yol = urlsplit(self.path).path
        parcalar = [p for p in yol.split("/") if p]
        ham = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        if not parcalar:
            return self.gonder(200, yanit(200, Ip=ADRES))
        if parcalar[:2] == ["api", "v1"]:
            if self.headers.get("Authorization") != API_KEY:
                return self.gonder(401, yanit(401, Message="Yetkisiz"))
            govde, form = {}, {}
            if ham.lstrip().startswith("{"):
                govde = json.loads(ham)
            else:
                form = {k: v[0] for k, v in parse_qs(ham).items()}
            return self.gonder(200, api(self.command, parcalar[2:], govde, form))
        if parcalar[0] == "newDownload" and len(parcalar) == 3 and parcalar[2] in BELGELER:
            with kilit:
                kayit = next((k for k in faturalar.values() if k["ettn"] == parcalar[1] and imzali(k)), None)
                if kayit is None:
                    return self.gonder(404, yanit(404, Message="Belge bulunamadı"))
                belge_yaz(kayit, parcalar[2])
            return self.gonder(200, yanit(200, Message="Belge hazır"))
        if parcalar[:2] == ["faturalar", "downloaded"] and len(parcalar) == 3:
            dosya = os.path.join(INDIRME, os.path.basename(parcalar[2]))
            if os.path.isfile(dosya):
                with open(dosya, "rb") as f:
                    return self.gonder(200, f.read(), "application/octet-stream")
        return self.gonder(404, yanit(404, Message="Bulunamadı"))

    do_GET = do_POST = isle


if __name__ == "__main__":
    print("e-arşiv stand-in http://%s/" % ADRES, flush=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Istekler).serve_forever()
