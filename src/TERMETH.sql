-- TERMETH database: the tables and columns that the program's SQL names.
CREATE TABLE terminal (
    term_id int NOT NULL PRIMARY KEY,
    tanim nvarchar(50)
);

CREATE TABLE terminal_grup (
    term_grup int NOT NULL PRIMARY KEY
);

CREATE TABLE reader (
    r_termid int NOT NULL,
    r_id int NOT NULL,
    tanim nvarchar(50),
    fonk nvarchar(10),
    r_grup int,
    kapasite int,
    role_sure int,
    bek_sure int,
    giris_kont bit,
    buton bit,
    kart_aralik int,
    kirmizi_led int,
    yesil_led int,
    buzzer bit,
    PRIMARY KEY (r_termid, r_id)
);

CREATE TABLE kartlar (
    kartno bigint NOT NULL PRIMARY KEY,
    kart nvarchar(20),
    giris_tarih datetime,
    ad nvarchar(50),
    soyad nvarchar(50),
    sicil nvarchar(20),
    bolum nvarchar(50),
    kart_grup int,
    saat_ucret float
);

CREATE TABLE kart_hareket (
    kartno bigint NOT NULL,
    tarih datetime NOT NULL,
    term_id int,
    reader_id int,
    ad nvarchar(50),
    soyad nvarchar(50),
    sicil nvarchar(20),
    bolum nvarchar(50),
    kart_grup int,
    reader_tanim nvarchar(50),
    term_tanim nvarchar(50),
    saat_ucret float,
    PRIMARY KEY (kartno, tarih)
);
